/*
 * Saves detective story progress to a separate file per stage, named from the first eight
 * characters of the scene master id, as seven comma-separated fields. Besides the base choice
 * strings it tracks suspect entries: every play is appended to one string and counted per id, and
 * the latest link per id is kept in a dictionary and rewritten into a second string. SceneMasterId
 * must be set before load, reset or save touch a file, and it must be at least eight characters
 * long or Substring throws. Load rebuilds all three dictionaries from the strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csStorySaveManagerDetect : csStorySaveManager
{
	//=========================================================================================
	//	メンバー
	//		string	sceneMasterId
	//		string	idx
	//		string	select
	//=========================================================================================

	private string _sceneGroupId = string.Empty;

	private string _suspect = string.Empty;
	private string _finalDecisionCharNo = string.Empty;
	protected Dictionary<string, List<string>> _dicSuspect = new Dictionary<string, List<string>>();

	private string _suspectLastLink = string.Empty;
	private Dictionary<string, string> _dicSuspectLastLink	= new Dictionary<string, string>();
	
	//=========================================================================================
	//	プロパティ
	//=========================================================================================
	public string SceneGroupId{ get{ return _sceneGroupId; } set{_sceneGroupId = value;} }
	public string Suspect{ get{ return _suspect; } }
	public string SuspectLastLink{ get{ return _suspectLastLink; } }
	public string FinalDesisionCharNo{ get{ return _finalDecisionCharNo; } set{ _finalDecisionCharNo = value; } }

	/// <summary>
	/// セーブ
	/// </summary>
	public override void save()
	{
		base.save();

		// Field order here must match the indexes read in load; null fields are written as empty
		// text, and a comma inside any field would shift the split and make load fail.
		string src = _sceneMasterId +	kSEP;
		src += _idx +	kSEP;
		src += _select +	kSEP;
		src += _oldSelect +	kSEP;
		src += _suspect +	kSEP;
		src += _finalDecisionCharNo +	kSEP;
		src += _suspectLastLink;

		// Without a scene id nothing is written, so progress stays in memory only.
		if(!string.IsNullOrEmpty(_sceneMasterId))
		{
			//通読しが終盤においてあるので把握しにくい→通読しステージにのみｚｔｎを保存するように変更
			csFileManager.writeFile("st"+_sceneMasterId.Substring(0,"01_01_01".Length)+".ztx", src);
		}
	}

	

	/// <summary>
	/// 読み込み
	/// </summary>
	public override bool load()
	{
		base.load();

		string src = string.Empty;

		if(!string.IsNullOrEmpty(_sceneMasterId))
		{
			// The scene id selects which stage file is read; with no id, src stays empty and the
			// reset branch below runs.
			src = csFileManager.readFile("st"+_sceneMasterId.Substring(0,"01_01_01".Length)+".ztx");
		}
		//ｚｔｔファイルがない=>ステージを進めていない、もしくはステージ終着でファイルを消去している
		if(!string.IsNullOrEmpty(src))
		{
			//指定した文字 (Strtingではないので注意)でsplit。
			string[] strs = src.Split(kSEP);

			// Any count other than seven parts, such as a shorter record, is rejected without
			// touching the fields.
			if(7 == strs.Length)
			{
				//選択肢の遷移先情報が入っている
				_sceneMasterId = strs[0];
				_idx = strs[1];
				_select = strs[2];
				_oldSelect = strs[3];
				_suspect = strs[4];
				_finalDecisionCharNo = strs[5];
				_suspectLastLink = strs[6];

				//Dictionaryにも入れていく
				loadConvertOldSelectStrToDic();
				loadConvertSuspectToDic();
				loadConvertSuspectLastLinkToDic();
				return true;
			}
			else
			{
				//そもそも記録の仕様の枚数にまだ達していない場合はこちら
				return false;
			}
		}
		else
		{
			// An empty or missing stage file clears the fields and rewrites the file as empty, but
			// only when a scene id is set.
			reset();
			return false;
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	public override void reset()
	{
		// This does not touch st.ztx as the base reset does, and with no scene id the method does
		// nothing.
		if(!string.IsNullOrEmpty(_sceneMasterId))
		{
			string src = string.Empty;
			csFileManager.writeFile("st"+_sceneMasterId.Substring(0,"01_01_01".Length)+".ztx", src);

			_sceneMasterId = null;
			_idx = null;
			_select = null;
			_oldSelect = null;
			_suspect = null;
			_finalDecisionCharNo = null;
			_suspectLastLink = null;
			_dicSuspect.Clear();
			_dicSuspectLastLink.Clear();
		}
	}
	
	public void resetAtStage(string sceMasterId)
	{
		// Clears the same way reset does, but the file comes from the given id, so it works after
		// the current id is already cleared.
		if(!string.IsNullOrEmpty(sceMasterId))
		{
			string src = string.Empty;
			csFileManager.writeFile("st"+sceMasterId.Substring(0,"01_01_01".Length)+".ztx", src);

			_sceneMasterId = null;
			_idx = null;
			_select = null;
			_oldSelect = null;
			_suspect = null;
			_finalDecisionCharNo = null;
			_suspectLastLink = null;
			_dicSuspect.Clear();
			_dicSuspectLastLink.Clear();
		}
	}

	/// <summary>
	/// しおりで利用する処理
	/// </summary>
	public void loadFromSiori(string sceneMasterId, string idx, string selectInfo,
	                                     string selectLink, string suspect, string decisionCharNo)
	{
		//読み込み分を格納する
		_sceneMasterId = sceneMasterId;
		_idx = idx;
		_select = selectInfo;
		_oldSelect = selectLink;

		_suspect = suspect;
		// The last-link string and the suspect dictionaries are not set here; only the choice
		// dictionary is rebuilt below.
		_finalDecisionCharNo = decisionCharNo;

		//Dictionaryにも入れていく
		loadConvertOldSelectStrToDic();
	}

	/// <summary>
	/// 素行に使える怪しさカード情報を格納できる
	/// </summary>
	public void addSuspect(string suspectId, string charNo, string link)
	{
		// Any empty argument is logged and ignored, so no partial entry is stored.
		if(string.IsNullOrEmpty(suspectId) || string.IsNullOrEmpty(charNo) || string.IsNullOrEmpty(link) )
		{
			Debug.Log("savedata suspectid, charno - DATA IS NULL");
			return ;
		}




		if(!string.IsNullOrEmpty(_suspect) )
		{
			_suspect += kSEP_SEMICOLON;
		}
		// Repeats are kept: (s1,3,L1) then (s1,5,L2) gives s1:3;s1:5 here, a count of 2 from
		// getSuspectPlayCnt, and s1:L2 as the last link.
		_suspect += suspectId + kSEP_COLON + charNo;

		//Suspect ID => キャラ番号の内部キャッシュ
		if(!_dicSuspect.ContainsKey(suspectId))
		{
			_dicSuspect.Add(suspectId, new List<string>());
		}
		_dicSuspect[suspectId].Add(charNo);



		//素行の中でそのカードの最終選択肢先を求める
		if(!_dicSuspectLastLink.ContainsKey(suspectId))
		{
			_dicSuspectLastLink.Add(suspectId, link);
		}
		else
		{
			_dicSuspectLastLink[suspectId] = link;
		}

		//素行の最終選択肢を求める
		_suspectLastLink = string.Empty;
		// The last-link string is rebuilt from the dictionary on each call, so it holds one pair
		// per id.
		foreach(string key in _dicSuspectLastLink.Keys)
		{
			if(!string.IsNullOrEmpty(_suspectLastLink))
			{
				_suspectLastLink += kSEP_SEMICOLON;
			}
			_suspectLastLink += key + kSEP_COLON + _dicSuspectLastLink[key];
		}

	}


	/// <summary>
	/// 過去の選択肢分岐は、Dictionary<id, beforeIdx>に入れておく。
	/// これで、何番から進めたかを検証できるようにする。
	/// </summary>
	private void loadConvertSuspectToDic()
	{
		// Rebuilding per-id lists restores the play counts, because _suspect keeps every play.
		_dicSuspect.Clear();
		
		if(!string.IsNullOrEmpty(_suspect))
		{
			//セミコロンで区切る
			string[] suspects = _suspect.Split(kSEP_SEMICOLON);
			foreach(string suspect in suspects)
			{
				//SeleceMasterID:Idのペア
				string[] ids = suspect.Split(kSEP_COLON);
				if(2 <= ids.Length)
				{
					//選択肢は１度り遷移しないので、setではなくadd
					if(!_dicSuspect.ContainsKey(ids[0]))
					{
						_dicSuspect.Add(ids[0], new List<string>());
					}
					_dicSuspect[ids[0]].Add(ids[1]);
				}
			}
		}
	}

	/// <summary>
	/// 過去の選択肢分岐は、Dictionary<id, beforeIdx>に入れておく。
	/// これで、何番から進めたかを検証できるようにする。
	/// </summary>
	private void loadConvertSuspectLastLinkToDic()
	{
		// addSuspect writes this string from a dictionary, so each id appears once and keeping the
		// first pair loses nothing.
		_dicSuspectLastLink.Clear();
		
		if(!string.IsNullOrEmpty(_suspectLastLink))
		{
			//セミコロンで区切る
			string[] suspects = _suspectLastLink.Split(kSEP_SEMICOLON);
			foreach(string suspect in suspects)
			{
				//SeleceMasterID:Idのペア
				string[] ids = suspect.Split(kSEP_COLON);
				if(2 <= ids.Length)
				{
					//選択肢は１度り遷移しないので、setではなくadd
					if(!_dicSuspectLastLink.ContainsKey(ids[0]))
					{
						_dicSuspectLastLink.Add(ids[0], ids[1]);
					}
				}
			}
		}
	}


	/// <summary>
	/// 素行に現れた同一カードのの個数
	/// </summary>
	public int getSuspectPlayCnt(string suspectId)
	{
		int cnt = 0;
		if(_dicSuspect.ContainsKey(suspectId))
		{
			cnt = _dicSuspect[suspectId].Count;
		}
		return cnt;
	}
}
