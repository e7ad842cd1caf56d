/*
 * Shows HP recovery as either a countdown label or a gauge, switching between widgets with a fade.
 * A repeating 0.5-second timer drives it. resetLabelStats chooses the state from StatusInfo.HP and
 * the target time, then starts either the refresh countdown or itself again. When time runs out
 * with the once-timer setting and auto refresh on, refresh requests MyGetHp. receiveData then
 * writes the new coins, HP and times back and resets the display.
 */
using System;
using System.Text;
using UnityEngine;

public class csStoryHPLabelCount : MonoBehaviour {
	public enum HpCountKind {
		Gauge = 0,
		Label = 1,
		
		COUNT,
	}
	public delegate void FinishedCount();
	public event FinishedCount evFinishedCount;
	
	/// <summary>
	/// Static, so the selected display mode is shared by all instances.
	/// </summary>
	private static HpCountKind _hpCountMode = HpCountKind.Gauge;
	
	private static float kWIDTH_GAUGE = 120f;
	private bool _isHpCountAnimating = false;
	
	private string _targetTime;
	private string TargetTime {
		get { return _targetTime; }
		set { _targetTime = value; }
	}
	/// <summary>
	/// The period is read once, defaulting to 5400 seconds unless detect_hp_period is set. The
	/// result comes from csTimeChecker for the target time, and the gauge width is 120 times this
	/// value.
	/// </summary>
	public float RepairPercent {
		get {
			if(period == 0){
				period =  5400;
				string periodStr = C.GM().StrMgr.KeyItems.getString("detect_hp_period");
				if(!string.IsNullOrEmpty(periodStr)){
					period = csAssistFunc.ToInt(periodStr);
				}
			}
			return csTimeChecker.getInstance.getTimeLeft(_targetTime, period);
		}
	}
	[SerializeField] private UIWidget[] _widgets;
	[SerializeField] private UILabel _labelCountLabel;
	[SerializeField] private UISprite _spriteCountGauge;
	[SerializeField] private UILabel _labelStatus;
	private int period = 0; //回復間隔秒
	[SerializeField] private string _labelStringKey;
	[SerializeField] private string _labelFullStringKey; // HPが最大の場合の表示文字列
	[SerializeField] private bool _isAutoSendRefreshApi = true;
	[SerializeField] private bool _isOnceTimer = true;
	
	void Awake() {
		// _isOnceTimerのorフラグでどっちの表示を使うか分岐させる
		string time = _isOnceTimer ? C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime :
										C.GM().GameInfo.StatusInfo.FullHPRecoveryDateTime;
		// The widgets are then shown or hidden instantly at full value, with no fade.
		setTargetTime(time);

		// とりあえず表示だけ確定させる
		evUpdateHpCountMode(1f);
	}
	
	public void setTargetTime(string time)
	{
		_targetTime = time;
	}
	
	public void OnChangeHpCountMode() {
		if (_isHpCountAnimating) {
			return;
		}
		// Cycles Gauge → Label → Gauge; COUNT only serves as the modulo bound.
		_hpCountMode = (HpCountKind) (((int) _hpCountMode + 1) % (int) HpCountKind.COUNT);
		updateHpCountMode();
	}	

	private void OnEnable() {
		resetLabelStats();
	}
			
	private void OnDisable() {
		CancelInvoke();
	}

	private void updateHpCountMode() {
		if (_isHpCountAnimating) {
			return;
		}
		// A fade starts only if some widget's alpha differs from its target, which is 1 at the
		// mode's index and 0 elsewhere. The flag then blocks mode changes until evEndHpCountMode
		// runs.
		bool isChanged = false;
		for (int index = 0; index < _widgets.Length; ++index) {
			bool isOpen = (int) _hpCountMode == index;
			float alpha = isOpen ? 1f : 0f;
			UIWidget one = _widgets [index];
			if (one.alpha != alpha) {
				isChanged = true;
				break;
			}
		}
		if (isChanged) {
			_isHpCountAnimating = true;
			// Tweens from 0 to 1 over 0.25 seconds, calling evUpdateHpCountMode at each step and
			// evEndHpCountMode at the end.
			iTweenManager.PlayWithHashTable(0f, 1f, 0.25f, 0f, "evUpdateHpCountMode", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, "evEndHpCountMode", gameObject);
		}
	}
	
	private void evUpdateHpCountMode(float v) {
		for (int index = 0; index < _widgets.Length; ++index) {
			bool isOpen = (int) _hpCountMode == index;
			UIWidget one = _widgets [index];
			float alpha = isOpen ? v : 1f - v;
			one.alpha = alpha;
		}
	}
	
	private void evEndHpCountMode() {
		_isHpCountAnimating = false;
	}

	private void updateSelf() {
		string time = _isOnceTimer ? C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime :
										C.GM().GameInfo.StatusInfo.FullHPRecoveryDateTime;
		setTargetTime(time);
	}
	
	public void resetLabelStats() {
		updateHpCountMode();
		
		// Above 5, or at exactly 5 with a target time, the same steps run: fixed text, a re-read
		// target time, and a 0.5-second poll of this method. Only HP below 5 with a target time
		// starts the countdown.
		if(5 < C.GM().GameInfo.StatusInfo.HP){
			_labelCountLabel.text = csGameManager.GetString("CM000017");
			if (_labelStatus != null) {
				_labelStatus.text = csGameManager.GetString("CM000083");
			}
			// Calling CancelInvoke before InvokeRepeating keeps a single timer on this component.
			CancelInvoke();
			updateSelf();
			InvokeRepeating("resetLabelStats", 0.5f, 0.5f);
			return;
		}

		if (string.IsNullOrEmpty(_targetTime)) {
			_labelCountLabel.text = csGameManager.GetString("CM000017");
			CancelInvoke();
			updateSelf();
			InvokeRepeating("resetLabelStats", 0.5f, 0.5f);
			return;
		}
		
		if (C.GM().GameInfo.StatusInfo.HP < 5) {
			refresh();
			if (_labelStatus != null) {
				_labelStatus.text = csGameManager.GetString("CM000084");
			}
			CancelInvoke();
			InvokeRepeating("refresh", 0.5f, 0.5f);
			return;
		} else {
			_labelCountLabel.text = csGameManager.GetString("CM000017");
			if (_labelStatus != null) {
				_labelStatus.text = csGameManager.GetString("CM000083");
			}
			CancelInvoke();
			updateSelf();
			InvokeRepeating("resetLabelStats", 0.5f, 0.5f);
		}
	}
	
	private void refresh() {
		long pastTime = 0L;
		string result = string.Empty;
		// result receives the text from csTimeChecker that replaces @s in the chosen label string.
		bool isTimeLeft = csTimeChecker.getInstance.getTimeLeft(_targetTime, out result, out pastTime);
		if ( isTimeLeft ) {
			if (_labelCountLabel != null) {
				if (_isOnceTimer && !string.IsNullOrEmpty(_labelStringKey)) {
					_labelCountLabel.text = csGameManager.GetString(_labelStringKey).Replace("@s", result);
				} else if (!_isOnceTimer && !string.IsNullOrEmpty(_labelFullStringKey)) {
					_labelCountLabel.text = csGameManager.GetString(_labelFullStringKey).Replace("@s", result);
				} else {
					_labelCountLabel.text = result;
				}
			}
		} else {
    	    // _isAutoSendRefreshApi == trueつまりストーリー上部のゲージだけあれでいい。他所では設定しない
   			if (_isOnceTimer && _isAutoSendRefreshApi) {
    	        // 更新api送る
    	        sendMyGetHp();
    	    }
    	    else {
    		    // まあリセットしてまかせる
    	        updateSelf();
    			// This adds a resetLabelStats timer alongside the running refresh timer. The next
    			// resetLabelStats call cancels both timers.
    			InvokeRepeating("resetLabelStats", 0.5f, 0.5f);
            }
		}
		
		// ReferenceEquals only checks for an unassigned field and bypasses Unity's overloaded null
		// check, so a destroyed sprite still passes.
		if (!object.ReferenceEquals(_spriteCountGauge, null)) {
			_spriteCountGauge.width = Mathf.RoundToInt(kWIDTH_GAUGE * RepairPercent);
		}
	}
	
    /**
     @brief	体力自動回復API送信
     */
    private void sendMyGetHp() {
        // MyGetHp takes no parameters, so an empty key/value array is sent, and receiveData
        // handles the reply.
        string[] keyValues = { };
        C.GM().NetMgr.SendPacket( keyValues, csNetManager.Url_Type.MyGetHp, gameObject, receiveData);
    }
    
    /// <summary>
    /// Returns false only for a null or empty reply. A reply that fails the result check still
    /// returns true, and no state changes.
    /// </summary>
    private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
        // 中身が無いとき.
        if(jsonStr == null || jsonStr.Equals(string.Empty)) { 
        	//通信に失敗した場合はfalseでよい.
            return false; 
        }
        
        JSONObject obj = new JSONObject(jsonStr);
        
        // result が OK かチェック
        if(jsoUtil.jsoResultCheck(obj)) {
            switch (type) {
            case csNetManager.Url_Type.MyGetHp:
                // Pending timers stop before the state is replaced, and resetLabelStats then
                // restarts the right one.
                this.CancelInvoke();
                
                csGameManager gm = C.GM();

                // JSON送信結果.
                int coin = jsoUtil.jsoIntRead(obj, "res_data", "coin");
                // Example: coin 10 and free_coin 5 store a Coin total of 15.
                int freeCoin = jsoUtil.jsoIntRead(obj, "res_data", "free_coin");
                int hp = jsoUtil.jsoIntRead(obj, "res_data", "hp");
                string nextHPRecoveryDateTime = jsoUtil.jsoStringRead(obj, "res_data", "ticket_update_time");
                string fullHPRecoveryDateTime = jsoUtil.jsoStringRead(obj, "res_data", "ticket_update_max_time");
                
                // API送信が成功した場合、メダルなどの状態を更新する必要がある.
                gm.GameInfo.StatusInfo.Coin = coin + freeCoin;
                gm.GameInfo.StatusInfo.HP = hp;
                gm.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoveryDateTime;
                gm.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHPRecoveryDateTime;
                
                updateSelf();
                resetLabelStats();

                if (evFinishedCount != null) {
                	evFinishedCount();
                } else {
                	updateSelf();
                }
                break;
            } 
        }

        return true;
    }
	
}
