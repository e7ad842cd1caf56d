/*
 * Saves story progress to st.ztx as seven comma-separated fields, adding records of doubt attempts
 * to the base choice data. Each doubt is kept once per local id, both in a dictionary and in a
 * semicolon string of id:result pairs. A separate string logs attempts by index, and a counter
 * tracks how many doubts were made against a limit set through IsCanDoubt. csStory helpers turn
 * results to and from text, and load and loadFromSiori rebuild both dictionaries from the strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csStorySaveManagerKaitou : csStorySaveManager
{
	//=========================================================================================
	//	メンバー
	//		string	sceneMasterId
	//		string	idx
	//		string	select
	//		string	doubt
	//		int		currentDoubtCnt
	//=========================================================================================
	private int _currentDoubtCnt;
	private string _doubt;
	private string _doubtTry;
	private Dictionary<string,csStory.DoubtResult> _dicOldDoubt = new Dictionary<string,csStory.DoubtResult>();


	/// <summary>
	/// Until IsCanDoubt supplies a limit, int.MaxValue leaves the counter effectively uncapped.
	/// </summary>
	private int _doubtCntMax = int.MaxValue;
	
	//=========================================================================================
	//	プロパティ
	//=========================================================================================
	public int CurrentDoubtCnt{ get{ return _currentDoubtCnt; } }
	public string DoubtInfo{ get{ return _doubt; } }
	public string DoubtTryInfo{ get{ return _doubtTry; } }

	/// <summary>
	/// セーブ
	/// </summary>
	public override void save()
	{
		base.save();
		
		// Field order differs from the detective save and must match the indexes in load: the
		// count sits fifth and the select link last.
		string src = _sceneMasterId +	kSEP;
		src += _idx +	kSEP;
		src += _doubt +	kSEP;
		src += _select +	kSEP;
		src += _currentDoubtCnt.ToString() + kSEP;
		src += _doubtTry +	kSEP;
		src += _oldSelect;

		csFileManager.writeFile("st.ztx", src);
	}
	
	/// <summary>
	/// 読み込み
	/// </summary>
	public override bool load()
	{
		base.load();

		string src = csFileManager.readFile("st.ztx");
		if(!string.IsNullOrEmpty(src))
		{
			//指定した文字 (Strtingではないので注意)でsplit。
			string[] strs = src.Split(kSEP);

			if(7 == strs.Length)
			{
				//選択肢の遷移先情報が入っている
				_sceneMasterId = strs[0];
				_idx = strs[1];
				_doubt = strs[2];
				_select = strs[3];
				// A count that fails to parse becomes 0 through TryParse.
				int.TryParse(strs[4], out _currentDoubtCnt);
				_doubtTry = strs[5];
				_oldSelect = strs[6];
				
				//Dictionaryにも入れていく
				loadConvertOldSelectStrToDic();
				loadConvertOldDoubtToDic();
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
			// Missing or empty data runs reset, which also rewrites st.ztx as empty through the
			// base class.
			reset();
			return false;
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	public override void reset()
	{
		base.reset();
			
		_doubt = null;
		_doubtTry = null;
		_currentDoubtCnt = 0;
		_dicOldSelect.Clear();
		_dicOldDoubt.Clear();
		
	}

	/// <summary>
	/// しおりで利用する処理
	/// </summary>
	public void loadFromSiori(string sceneMasterId, string idx, string doubtCnt,
	                                     string selectInfo, string doubtInfo,
	                                     string selectLink, string doubtTry)
	{
		//読み込み分を格納する
		_sceneMasterId = sceneMasterId;
		_idx = idx;
		_doubt = doubtInfo;
		_select = selectInfo;
		_currentDoubtCnt = csAssistFunc.ToInt(doubtCnt);
		_doubtTry = doubtTry;
		_oldSelect = selectLink;
		
		//Dictionaryにも入れていく
		loadConvertOldSelectStrToDic();
		loadConvertOldDoubtToDic();
	}

	/// <summary>
	/// 過去の問い詰めた結果は、Dictionary<id, result>に入れておく。
	/// </summary>
	private void loadConvertOldDoubtToDic()
	{
		// The first result per id wins, and pieces without a colon are skipped.
		if(!string.IsNullOrEmpty(_doubt))
		{
			_dicOldDoubt.Clear();
			//セミコロンで区切る
			string[] doubtInfos = _doubt.Split(kSEP_SEMICOLON);
			foreach(string doubtInfo in doubtInfos)
			{
				//ID:結果のペア
				string[] ids = doubtInfo.Split(kSEP_COLON);
				if(2 <= ids.Length && !_dicOldDoubt.ContainsKey(ids[0]))
				{
					_dicOldDoubt.Add(ids[0], csStory.convertToDoubtResultFromStr(ids[1]));
				}
			}
		}
		else
		{
			_dicOldDoubt.Clear();
		}
	}

	/// <summary>
	/// 探偵が犯人に問いただした回数を変える。
	/// </summary>
	public bool IsCanDoubt(int maxCnt)
	{
		// Storing the limit here caps later increments in addDoubtCnt; with maxCnt 3 and a count
		// of 2 this returns true, one more doubt makes the count 3, and further doubts no longer
		// raise it.
		_doubtCntMax = maxCnt;
		return (_currentDoubtCnt < maxCnt);
	}
	private bool addDoubtCnt()
	{
		if(_currentDoubtCnt >= _doubtCntMax)
		{
			return false;
		}
		else
		{
			_currentDoubtCnt++;
			return true;
		}
	}


	/// <summary>
	/// 怪人エピソードの問い詰めた事を文字列に残す
	/// </summary>
	public void addDoubtInfo(int idx, string doubtLocalId, csStory.DoubtResult result, bool isTryInfo)
	{
		//もう追加済みだったらはじく
		if(_dicOldDoubt.ContainsKey(doubtLocalId))
		{
			return;
		}

		// An empty id is left out of the dictionary, but it still counts toward the doubt total
		// and may log a try entry.
		if(!string.IsNullOrEmpty(doubtLocalId))
		{
			_dicOldDoubt.Add(doubtLocalId, result);
		}


		//常に記録（最初に記録を行わないと回数を考慮した時にズレが生じる可能性がある）
		addDoubtCnt();


		//問いただした時だけ（最後の手段表示用）
		if(isTryInfo)
		{
			// Tries are keyed by the numeric idx, not the local id.
			addDoubtTryInfo(idx.ToString(), result);
		}
		
		//ユーザーごとに記録
		//最後（timeoutやマーカーの時は記録させない）
		addDoubtInfo(doubtLocalId, result);
	}
	public void addDoubtInfo(int idx, string doubtLocalId, csStory.DoubtResult result)
	{
		addDoubtInfo(idx, doubtLocalId, result, false);
	}

	/// <summary>
	/// 怪人エピソードの問い詰めた事を文字列に残す
	/// </summary>
	private void addDoubtInfo( string doubtLocalId, csStory.DoubtResult result)
	{
		//もしマーカーが渡されても記録しない。
		if( string.IsNullOrEmpty(doubtLocalId) )
		{
			return;
		}
		string str = csStory.convertToStrFromDoubtResult(result);

		if(!string.IsNullOrEmpty(_doubt) )
		{
			_doubt += kSEP_SEMICOLON;
		}
		_doubt += doubtLocalId + kSEP_COLON + str;
	}

	private void addDoubtTryInfo( string doubtIdxId, csStory.DoubtResult result)
	{
		string str = csStory.convertToStrFromDoubtResult(result);
		
		if(!string.IsNullOrEmpty(_doubtTry) )
		{
			_doubtTry += kSEP_SEMICOLON;
		}
		_doubtTry += doubtIdxId + kSEP_COLON + str;
	}

	/// <summary>
	/// 過去の怪人のしつもん結果を取得
	/// </summary>
	public csStory.DoubtResult getOldDoubtResult(string actionId)
	{
		// Ids that were never recorded read as Failed.
		csStory.DoubtResult result = csStory.DoubtResult.Failed;
		if(_dicOldDoubt.ContainsKey(actionId))
		{
			result = _dicOldDoubt[actionId];
		}
		return result;
	}

	/// <summary>
	/// 問い詰めて成功した回数
	/// </summary>
	public int getDoubtSuccessCount()
	{
		int cnt = 0;
		// The dictionary holds one result per id, so a repeated id is counted only once.
		foreach(string doubtLocalId in _dicOldDoubt.Keys)
		{
			if(_dicOldDoubt[doubtLocalId] == csStory.DoubtResult.Success)
			{
				cnt++;
			}
		}
		return cnt;
	}
}
