/*
 * Keeps story progress as delimited strings plus an in-memory lookup, and gives subclasses the
 * shared parts of saving it. Each choice is appended as a semicolon-separated id:value pair to two
 * strings: one pairs the local choice id with its master id, the other pairs it with its link. A
 * dictionary mirrors the links for lookup. After saved strings are read back,
 * loadConvertOldSelectStrToDic must run so the dictionary matches them again.
 */
using System;
using System.Collections.Generic;

public class csStorySaveManager
{
	protected const char kSEP_SEMICOLON = ';';
	protected const char kSEP_COLON = ':';
	protected const char kSEP = ',';

	protected string _select;
	protected string _oldSelect;

	protected string _sceneMasterId = string.Empty;
	protected string _idx = string.Empty;
	protected Dictionary<string, string> _dicOldSelect = new Dictionary<string, string>();

	//=========================================================================================
	//	プロパティ
	//=========================================================================================
	public string SceneMasterId{ get{ return _sceneMasterId; } set{_sceneMasterId = value;} }
	public string Idx{ get{ return _idx; } }
	public string SelectInfo{ get{ return _select; } }
	public string SelectLink{ get{ return _oldSelect; } }
	
	/// <summary>
	///  探偵と怪人でどちらのセーブデータを作るか
	/// </summary>
	public static csStorySaveManager createSaveManager()
	{
		// Always builds the detective variant, and callers receive it typed as this base class.
		csStorySaveManager ssm = new csStorySaveManagerDetect();
		
		return ssm;
	}

	/// <summary>
	/// セーブ
	/// </summary>
	public virtual void save()
	{
	}

	/// <summary>
	/// 途中から読み込み可能か
	/// </summary>
	public virtual bool IsHaveContinue()
	{
		// Subclass load replaces the current fields from disk, so this check has side effects and
		// may reset state when no data exists.
		return load();
	}

	/// <summary>
	/// 読み込み
	/// </summary>
	public virtual bool load()
	{
		return false;
	}
	
	//リセット
	public static void delete()
	{
		csFileManager.deleteFile("st.ztx");
	}

	/// <summary>
	/// リセット　プロパティのセットとファイルのクリア
	/// </summary>
	public virtual void reset()
	{
		// Only the string fields are cleared here; the choice dictionary keeps its entries.
		_sceneMasterId = null;
		_idx = null;
		_select = null;
		_oldSelect = null;

		string src = string.Empty;
		csFileManager.writeFile("st.ztx", src);
	}



	/// <summary>
	/// 過去の選択肢分岐は、Dictionary<id, beforeIdx>に入れておく。
	/// これで、何番から進めたかを検証できるようにする。
	/// </summary>
	protected void loadConvertOldSelectStrToDic()
	{
		if(!string.IsNullOrEmpty(_oldSelect))
		{
			// When an id repeats, the first pair wins, so "a:1;a:2" maps a to 1; pieces without a
			// colon are skipped.
			_dicOldSelect.Clear();
			//セミコロンで区切る
			string[] selectInfos = _oldSelect.Split(kSEP_SEMICOLON);
			foreach(string selectInfo in selectInfos)
			{
				//SeleceMasterID:Idのペア
				string[] ids = selectInfo.Split(kSEP_COLON);
				if(2 <= ids.Length)
				{
					//選択肢は１度り遷移しないので、setではなくadd
					if(!_dicOldSelect.ContainsKey(ids[0]))
					{
						_dicOldSelect.Add(ids[0], ids[1]);
					}
				}
			}
		}
		else
		{
			_dicOldSelect.Clear();
		}
	}



	public void setCurrentIdx(string idx)
	{
		_idx = idx;
	}

	/// <summary>
	/// 選択肢の情報を追加（イベントが起こさせた後での判定用）
	/// </summary>
	public void addSelectInfo( string selectLocalId, string selectMasterId, string link)
	{
		//既にそのselIdで選択肢をセーブしているなら何もしない//デバッグ戻りとかで
		if(_dicOldSelect.ContainsKey(selectLocalId))
		{
			return;
		}
		
		//過去Dictionary追加
		_dicOldSelect.Add(selectLocalId, link);

		//そのままセーブ文字列
		if(!string.IsNullOrEmpty(_select))
		{
			_select += kSEP_SEMICOLON;
		}
		
		// Example: on empty state, ("a1","m5","L2") then ("a2","m6","L3") gives a1:m5;a2:m6 here
		// and a1:L2;a2:L3 below, and a repeated local id returns early and changes nothing.
		_select += selectLocalId + kSEP_COLON + selectMasterId;
		
		//リンク先もねうっと
		if(!string.IsNullOrEmpty(_oldSelect))
		{
			_oldSelect += kSEP_SEMICOLON;
		}
		
		_oldSelect += selectLocalId + kSEP_COLON + link;
	}

	/// <summary>
	/// 過去の選択肢の遷移先を取得
	/// </summary>
	public string getOldSelectedLink(string actionId)
	{
		string str = null;
		if(_dicOldSelect.ContainsKey(actionId))
		{
			str = _dicOldSelect[actionId];
		}
		return str;
	}
}
