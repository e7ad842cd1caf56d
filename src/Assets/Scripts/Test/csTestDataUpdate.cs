/*
 * Pulls a fixed list of tables from the server one at a time and replaces the matching
 * dictionaries in GM.StrMgr with the parsed rows. Start takes the first name from _updateList and
 * calls SwapTestData, which sends a TestGetRow request. receiveData parses the reply, stores it,
 * advances _tablename through NextTablename and calls SwapTestData again, so requests run strictly
 * one after another. When _tablename becomes null the chain ends: either the login scene loads
 * after a short delay, or evFinishedUpdate fires and this component removes itself. Meanwhile
 * Update shows the current table name on _msgLabel, or a growing row of dots once nothing is
 * pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csTestDataUpdate : MonoBehaviour
{
	// 画面遷移するか
	[SerializeField]
	private bool	_isInTestDataUpdateScene	= true;

	//-----------------------------------------------------------------
	// CONST
	//-----------------------------------------------------------------
	private const string kTSTRING = "t_string";
	private const string kKEYITEM = "t_keyitems";
	private const string kCAMERAWORKS = "t_cameraworks";
	private const string kBLURWORKS = "t_blurworks";
	private const string kFADE = "t_fade";
	private const string kCHARINFO = "t_char_info";
	private const string kSCENEPOSITION = "t_scene_position";
	private const string kEYEOFFSET = "t_eye_offset";
	private const string kIMGS = "t_imgs";
	private const string kBGS = "t_bgs";
	private const string kEFS = "t_efs";
	private const string kCOINS = "t_coins";
	private const string kITEMS = "t_items";
	private const string kPACKAGE = "t_package";
	private const string kTUTORIAL_DATA = "t_tutorial_data";
	private const string kTUTORIAL_MASTER = "t_tutorial_master";
	private const string kBTNS = "t_btns";
	private const string kSHADERS = "t_shaders";
	private const string kSHADER_VALUES = "t_shader_values";
	private const string kSTAFFROLL = "t_staffroll";
	private const string kTRANSLATE = "t_translate";
	private const string kDOUBTFAIL = "t_doubt_fail_master";
	private const string kDOUBTMASTER = "t_doubt_master";
	private const string kSCEROUTE = "t_sce_route";
	private const string kSCESTAGE = "t_sce_stage";
	private const string kSCEMASTER = "t_sce_master";
	private const string kCHAR_PROFILE = "t_char_profile";
	private const string kCHAR_FILE_INFO = "t_char_file_info";
	private const string kDETECT = "t_detect";
	private const string kBANNER = "t_set_banner";
	private const string kSETPOPUP = "t_set_popup";
	private const string kSETPOPUPCOINS = "t_set_popup_coins";
	private const string kSCESUBATTRIBUTE = "t_sce_sub_attribute";
	private const string kMAPMINI = "t_map_minichara";
	private const string kCOIN_RELATION = "t_coins_relation";
	private const string kCATEGORY_POPUP = "t_category_popup";

	//
	public delegate void FinishedUpdate();

	/// <summary>
	/// Invoked only when the list is finished and _isInTestDataUpdateScene is false, just before
	/// this component is destroyed; SwapTestData checks it for null first, so leaving it unset is
	/// allowed.
	/// </summary>
	public FinishedUpdate evFinishedUpdate = null;

	/// <summary>
	/// Ordered table names to fetch; NextTablename walks it by looking up the index of the current
	/// name, so the order here is the request order.
	/// </summary>
	private List<string> _updateList = null;
	/// <summary>
	/// Table currently requested from the server; null means nothing is pending, which both ends
	/// the chain in SwapTestData and switches Update to the dot display.
	/// </summary>
	private string _tablename = null;

	private csGameManager GM;

	[SerializeField]
	UILabel _msgLabel = null;

	/// <summary>
	/// Grows by six units per second of frame time while no table is pending; its integer part is
	/// the number of dots drawn.
	/// </summary>
	private float _waitTimes = 0.0f;

	//=================================================================
	//## METHOD
	//=================================================================
	private void Awake()
	{
		// Only the category popup table is fetched by default. Each name placed here must match a
		// case in receiveData to be stored; a name without a case is still requested, passes the
		// result check, and is then skipped.
		this._updateList = new List<string>()
		{
			kCATEGORY_POPUP,
		};
		// The shared game manager gives this component NetMgr for requests and StrMgr, where every
		// parsed table is stored.
		GM = SingletonMonoBehaviour<csGameManager>.ShareInstance();
		_waitTimes = 0.0f;
	}

	private void Start()
	{
		// With an empty list _tablename stays null, so SwapTestData finishes at once without
		// sending any request.
		if (0 < _updateList.Count)
		{
			_tablename = _updateList [0];
		}
		this.SwapTestData();
	}

	/// <summary>
	/// テストデータ更新が終わったらシーンを移動させない場合呼び出し
	/// </summary>
	public void InitSetOtherScene()
	{
		// 画面遷移するか
		_isInTestDataUpdateScene	= false;
	}
	
	/// <summary>
	/// スタッフロールのみ初期化
	/// </summary>
	public void InitStaffRollOnly()
	{
		// To fetch only the staff roll, call this after Awake, which builds the default list, and
		// before Start, which reads the first entry of whatever list is set.
		this._updateList = new List<string>()
		{
			kSTAFFROLL,
		};
	}

	private void Update()
	{
		if (null != this._msgLabel)
		{
			// A pending table name takes priority over the dot display, so the dots appear only
			// after the chain has ended.
			if (!string.IsNullOrEmpty(this._tablename))
			{
				this._msgLabel.text = "update:" + this._tablename;
			}
			else
			{
				// Frame time is multiplied by 6, so about six dots are added per second; for
				// example, after 0.5 s the value is 3.0 and three dots are shown. The row keeps
				// growing for as long as nothing is pending.
				this._waitTimes += Time.deltaTime * 6;
				string text = string.Empty;
				for (int i = 0; i < (int)this._waitTimes; i++)
				{
					text += ".";
				}
				this._msgLabel.text = text;
			}
		}
	}

	private void NextTablename()
	{
		// Does nothing once the chain has already ended with a null name.
		if (null != this._tablename)
		{
			// The entry after the current one becomes current, and running past the end sets null
			// to end the chain. For a list [a, b], a gives index 1 and moves to b; b gives index
			// 2, which is not below Count, so the result is null.
			int index = this._updateList.IndexOf(this._tablename) + 1;
			if (index < this._updateList.Count)
			{
				this._tablename = this._updateList[index];
			}
			else
			{
				this._tablename = null;
			}
		}
	}

	/// <summary>
	/// テストデータの更新
	/// </summary>
	private void SwapTestData()
	{
		// A null name is the end signal, reached either through an empty list in Start or through
		// NextTablename passing the last entry.
		if (null == this._tablename)
		{
			if ( this._isInTestDataUpdateScene )
			{
				this.StartCoroutine(this.MoveNextScene());
			}
			else
			{
				if (null != this.evFinishedUpdate)
				{
					this.evFinishedUpdate();
				}
				// Destroy(this) removes only this component, not its GameObject.
				GameObject.Destroy(this);
			}
		}
		else
		{
			// The request carries a single key/value pair that names the table to return.
			string[] param = new string[]{
				"tablename", this._tablename,
			};
			// receiveData is registered as the reply handler, so the next step of the chain
			// happens there once the reply arrives, not here.
			this.GM.NetMgr.SendPacket(param, csNetManager.Url_Type.TestGetRow, this.gameObject, this.receiveData);
		}
	}

	/// <summary>
	/// 1キーと1値で管理されたテーブルをパースする
	/// </summary>
	/// <param name="key"></param>
	/// <param name="jso"></param>
	/// <param name="columnKey"></param>
	/// <param name="column"></param>
	private Dictionary<string, string> parseSingleDic(string key, JSONObject jso, string columnKey, string column)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();

		// Rows are read by index from 0 to cnt - 1 under res_data and the given key; a cnt of 0
		// yields an empty dictionary.
		int cnt = jsoUtil.jsoIntRead(jso, "res_data", "cnt");
		for (int i = 0; i < cnt; i++)
		{
			string k = jsoUtil.jsoStringRead(jso, "res_data", key, i, columnKey);
			string v = jsoUtil.jsoStringRead(jso, "res_data", key, i, column);

			// When a key appears again, the value from the first row is kept and later rows are
			// dropped.
			if (dic.ContainsKey(k)) { continue; }
			dic.Add(k, v);
		}

		return dic;
	}

	/// <summary>
	/// テーブルをパースする
	/// </summary>
	/// <param name="columnKey">辞書キー</param>
	private Dictionary<string, Dictionary<string, string>> parseDic(string key, JSONObject jso, string columnKey, string[] columns)
	{
		Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();

		// Same row walk as parseSingleDic, but each row becomes a column-to-value dictionary
		// holding every column requested.
		int cnt = jsoUtil.jsoIntRead(jso, "res_data", "cnt");
		for (int i = 0; i < cnt; i++)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (string column in columns)
			{
				string v = jsoUtil.jsoStringRead(jso, "res_data", key, i, column);
				// Missing or empty cells are normalized to string.Empty, so every inner dictionary
				// has every requested column.
				if (string.IsNullOrEmpty(v)) { v = string.Empty; }
				d.Add(column, v);	// カラムと値のセットを作る
			}
			
			// columnKey must be one of the columns, otherwise d[columnKey] throws
			// KeyNotFoundException; when two rows share a key, the first row is kept.
			if (dic.ContainsKey(d[columnKey])) { continue; }
			dic.Add(d[columnKey], d);	// idと辞書
		}

		return dic;
	}

	/// <summary>
	/// Reads rows the same way as parseDic, but rows sharing a key are grouped in a list in server
	/// order instead of dropping later duplicates. For key values a, b, a the result is a → [row 0,
	/// row 2] and b → [row 1].
	/// </summary>
	private Dictionary<string, List<Dictionary<string, string>>> parseDicList(string key, JSONObject jso, string columnKey, string[] columns)
	{
		Dictionary<string, List<Dictionary<string, string>>> dic = new Dictionary<string, List<Dictionary<string, string>>>();

		int cnt = jsoUtil.jsoIntRead(jso, "res_data", "cnt");
		for (int i = 0; i < cnt; i++)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (string column in columns)
			{
				string v = jsoUtil.jsoStringRead(jso, "res_data", key, i, column);
				if (string.IsNullOrEmpty(v)) { v = string.Empty; }
				d.Add(column, v);	// カラムと値のセットを作る
			}

			if (dic.ContainsKey(d[columnKey]))
			{
				dic[d[columnKey]].Add(d);
			}
			else
			{
				List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
				list.Add(d);

				dic.Add(d[columnKey], list);	// idと辞書
			}
		}

		return dic;
	}

	// シーン移動
	private IEnumerator MoveNextScene()
	{
		// Waits 0.6 seconds, then moves to the login scene with a fresh csSceneSwapData.
		yield return new WaitForSeconds(0.6f);
		this.GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
	}

	//-----------------------------------------------------------------
	//## Response
	//-----------------------------------------------------------------
	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// A null or empty reply returns false without parsing and without advancing, so no further
		// request is sent.
		if (null == jsonStr || jsonStr.Equals(string.Empty)) { return false; }
		JSONObject jso = new JSONObject(jsonStr);

		// If the result check fails, nothing is stored and the chain does not advance; the method
		// still returns true.
		if (jsoUtil.jsoResultCheck(jso))
		{
			string columnKey = null;
			string[] columns = null;
			// Each case sets the dictionary key column and the columns to keep, then replaces the
			// whole dictionary in StrMgr. A table name without a case falls through, stores
			// nothing, and the chain still moves on.
			switch (this._tablename)
			{
				case kTSTRING:
				{
					// The two string tables are flat index-to-text maps, so parseSingleDic reads
					// just one value column per row.
					columnKey	= "a_strIdx";
					string column		= "a_string";
					this.GM.StrMgr.TString.Dic = this.parseSingleDic("row", jso, columnKey, column);
					break;
				}
				case kKEYITEM:
				{
					columnKey	= "a_strIdx";
					string column		= "a_string";
					this.GM.StrMgr.KeyItems.Dic = this.parseSingleDic("row", jso, columnKey, column);
					break;
				}
				case kCAMERAWORKS:
				{
					columnKey	= "key";
					columns		= new string[]{ "idx", "key", "duration", "delay", "type", "ease_type", "loop_type", "to_pos_x", "to_pos_y", "to_pos_z", "from_pos_x", "from_pos_y", "from_pos_z", "to_rotate_z", "from_rotate_z", "is_camerashake" };
					this.GM.StrMgr.Cameraworks.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kBLURWORKS:
				{
					columnKey	= "key";
					columns		= new string[]{ "idx", "key", "duration", "delay", "type", "ease_type", "loop_type", "to", "from", "blur_rate", "shader_idx" };
					this.GM.StrMgr.BlurWorks.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kFADE:
				{
					columnKey	= "key";
					columns		= new string[]{ "idx", "key", "duration", "delay", "fade_type", "ease_type", "offset_x", "offset_y", "rotate_z", "r", "g", "b", "reverse_h", "reverse_v", "use_alpha", "split_h", "split_v", "dispersion", "waves", "fill_direction", "invert_fill"};
					this.GM.StrMgr.Fade.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kCHARINFO:
				{
					columnKey	= "u_char_no";
					columns		= new string[]{ "u_char_no", "name", "eye_speed", "eye_interval", "eye_interval_range", "mouse_speed", "file_name" };
					this.GM.StrMgr.CharInfo.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kSCENEPOSITION:
				{
					columnKey	= "pos";
					columns		= new string[]{ "pos", "type", "x", "y", "z", "reverse_h" };
					this.GM.StrMgr.ScenePosition.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kEYEOFFSET:
				{
					columnKey	= "img_name";
					columns		= new string[]{ "img_name", "x", "y" };
					this.GM.StrMgr.EyeOffset.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kIMGS:
				{
					columnKey	= "name";
					columns		= new string[]{ "name", "u_char_no", "rear_img", "front_img", "ani_file", "eye", "mouth", "mouth_frame", "animation", "img", "doubt_fail_face_id", "offsetx", "offsety", "cnt", "shader" };
					this.GM.StrMgr.Imgs.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kBGS:
				{
					columnKey	= "name";
					columns		= new string[]{ "name", "ani_file", "animation", "img", "cnt", "width", "height", "shader" };
					this.GM.StrMgr.Bgs.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kEFS:
				{
					columnKey	= "name";
					columns		= new string[]{ "name", "ani_file", "animation", "img", "cnt", "width", "height", "u_char_no", "shader" };
					this.GM.StrMgr.Efs.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kDOUBTFAIL:
				{
					columnKey	= "idx";
					columns		= new string[]{ "idx", "char_no", "fail_dialogue", "doubt_fail_pose_id" };
					this.GM.StrMgr.DoubtFail.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kDOUBTMASTER:
				{
					columnKey	= "doubt_local_id";
					columns		= new string[]{ "idx", "doubt_local_id", "doubt_face_id", "kita_pt", "doubt_hint" };
					this.GM.StrMgr.DoubtMaster.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kCOINS:
				{
					columnKey	= "coin_id";
					columns		= new string[]{ "coin_id", "name", "cnt", "usd", "price", "price_discount", "state", "contents", "a_payment_id", "i_payment_id", "t_payment_id", "n_payment_id", "sort", "identity", "type" };
					this.GM.StrMgr.Coin.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kITEMS:
				{
					columnKey	= "sale_id";
					columns		= new string[]{ "sale_id", "item_id", "state", "kind", "category", "name", "contents", "cnt", "coin", "link_item", "sale_startdate", "sale_enddate", "sort", "discount_startdate", "discount_enddate", "identity" };
					this.GM.StrMgr.Items.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kPACKAGE:
				{
					// Package rows use the same column set as the items table, but they are stored
					// in their own dictionary.
					columnKey	= "sale_id";
					columns		= new string[]{ "sale_id", "item_id", "state", "kind", "category", "name", "contents", "cnt", "coin", "link_item", "sale_startdate", "sale_enddate", "sort", "discount_startdate", "discount_enddate", "identity" };
					this.GM.StrMgr.Package.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kTUTORIAL_DATA:
				{
					columnKey	= "idx";
					columns		= new string[]{ "idx", "tutorial_master_id", "page", "content", "mouth_frame", "sound", "vib", "u_char_no", "u_char_no2", "u_img_no", "heroine", "btn1", "btn1_p", "ef_f1", "ef_f1_p", "ef_f2", "ef_f2_p", "ef_cg1", "ef_cg1_p", "ef_cg2", "ef_cg2_p", "img1", "img1_p", "img2", "img2_p", "ef_bg1", "ef_bg1_p", "ef_bg2", "ef_bg2_p", "bg1", "bg1_p", "bg2", "bg2_p", "skip_flag", "controller", "frame", "frame_position", "fontsize", "priority", "alpha", "translate" };
					this.GM.StrMgr.TutorialData.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kTUTORIAL_MASTER:
				{
					columnKey	= "tutorial_master_id";
					columns		= new string[]{ "idx", "tutorial_master_id", "scene", "start_type", "type_detail", "flow" };
					this.GM.StrMgr.TutorialMaster.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kBTNS:
				{
					columnKey	= "name";
					columns		= new string[]{ "name", "atlas_file", "sprite_name", "img", "title", "r", "g", "b", "width", "height", "event" };
					this.GM.StrMgr.Btns.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kSHADERS:
				{
					columnKey	= "name";
					columns		= new string[]{ "name", "file_name" };
					this.GM.StrMgr.Shaders.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kSHADER_VALUES:
				{
					columnKey	= "idx";
					columns		= new string[]{ "idx", "name", "type", "property", "value" };
					// Shader values are stored twice from the same reply: keyed by idx with one
					// row each, and then grouped by name so all rows for one shader are available
					// together.
					this.GM.StrMgr.ShaderValues.Dic = this.parseDic("row", jso, columnKey, columns);
					columnKey	= "name";
					this.GM.StrMgr.ShaderValues.ListDic = this.parseDicList("row", jso, columnKey, columns);
					break;
				}
				case kSTAFFROLL:
				{
					columnKey	= "name";
					columns		= new string[]{ "start_frame", "name", "delay", "duration", "start_pos_x", "start_pos_y", "vec_x", "vec_y", "start_scale_x", "start_scale_y", "end_scale_x", "end_scale_y", "start_rotation", "end_rotation", "depth", "type", "params" };
					this.GM.StrMgr.StaffRoll.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kTRANSLATE:
				{
					columnKey	= "key";
					columns		= new string[]{ "idx", "key", "duration", "delay", "ease_type", "loop_type", "to_pos_x", "to_pos_y", "to_pos_z", "from_pos_x", "from_pos_y", "from_pos_z", "to_rotate_z", "from_rotate_z", "to_scale_x", "to_scale_y", "from_scale_x", "from_scale_y", "to_alpha", "from_alpha" };
					this.GM.StrMgr.Translate.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kSCEROUTE:
				{
					columnKey	= "sce_route_id";
					columns		= new string[]{ "sce_route_id", "route_title", "route_sub_title", "thumbnail" };
					this.GM.StrMgr.SceRoute.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kSCESTAGE:
				{
					columnKey	= "sce_stage_id";
					columns		= new string[]{ "sce_stage_id", "stage_title", "stage_sub_title", "file_no", "thumbnail", "contents", "contents_lock", "condition_01", "condition_02", "difficul_level", "owner_u_char_no", "body_u_char_no", "consumed_hp", "sort", "page_group", "coin_id" };
					this.GM.StrMgr.SceStage.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kSCEMASTER:
				{
					columnKey	= "sce_master_id";
					columns		= new string[]{ "idx", "sce_master_id", "scene_title", "scene_sub_title", "scene_ed_flag", "stage_ed_flag", "route_ed_flag", "ed_type", "consumed_hp", "sce_type", "doubts_flag", "thumbnail" };
					this.GM.StrMgr.SceMaster.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kCHAR_PROFILE:
				{
					columnKey	= "char_no";
					columns		= new string[]{ "char_no", "name", "thumbnail", "profile" };
					this.GM.StrMgr.CharProfile.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kCHAR_FILE_INFO:
				{
					columnKey	= "key";
					columns		= new string[]{ "key", "char_no", "unlock_stage_id", "info_icon", "info_file", "info_text", "sort" };
					this.GM.StrMgr.CharFileInfo.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kDETECT:
				{
					columnKey	= "idx";
					columns		= new string[]{ "idx", "detect_id", "char_no", "title", "content" };
					this.GM.StrMgr.Detect.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kBANNER:
				{
					columnKey	= "banner_id";
					columns		= new string[]{ "banner_id", "status", "banner_path", "type", "platform", "banner_detail", "release_date", "finish_date", "modify_date" };
					this.GM.StrMgr.Banner.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kSCESUBATTRIBUTE:
				{
					columnKey	= "idx";
					columns		= new string[]{ "idx", "sce_stage_id", "view_type", "view_type_value", "title", "sub_contents", "char_img", "char_msg", "btn_img", "btn_msg", "item_type", "sale_id" };
					this.GM.StrMgr.SceSubAttribute.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kCATEGORY_POPUP:
				{
					columnKey	= "idx";
					columns		= new string[]{ "idx", "texture_path", "texture_btn_path", "link" };
					this.GM.StrMgr.CategoryPopup.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kSETPOPUP:
				{
					columnKey	= "popup_id";
					columns		= new string[]{ "popup_id", "sce_master_id", "status", "type", "title", "detail", "img_path" };
					this.GM.StrMgr.SetPopup.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kSETPOPUPCOINS:
				{
					columnKey	= "popup_id";
					columns		= new string[]{ "popup_id", "coin_id", "button_name", "button_type" };
					// Popup coin rows are stored grouped by popup_id, so every row for a popup is
					// kept rather than only the first.
					this.GM.StrMgr.SetPopupCoins.ListDic = this.parseDicList("row", jso, columnKey, columns);
					break;
				}
				case kMAPMINI:
				{
					columnKey	= "idx";
					columns		= new string[]{ "idx", "type", "char_img_01", "char_img_02", "message", "font_size", "popup_id" };
					this.GM.StrMgr.MapMini.Dic = this.parseDic("row", jso, columnKey, columns);
					break;
				}
				case kCOIN_RELATION:
				{
					columnKey	= "coin_id";
					columns		= new string[]{ "coin_id", "other_coin_id" };
					// Coin relations are grouped the same way: each coin_id maps to all of its
					// other_coin_id rows.
					this.GM.StrMgr.CoinRelation.ListDic = this.parseDicList("row", jso, columnKey, columns);
					break;
				}
			}

			// The chain advances and sends the next request only after a successful parse, which
			// keeps requests strictly sequential.
			this.NextTablename();
			this.SwapTestData();
		}

		return true;
	}

}
