/*
 * Bridges Unity and the Android host activity. Each Call method fetches
 * UnityPlayer.currentActivity and invokes a Java method by name, while the matching Get methods
 * take a string reply, parse it with bool.Parse or int.Parse, and store a flag in GlobalValue or
 * grant a reward. Because replies arrive separately, the statics order_num, order_num2, gameID and
 * rewardID record which request is pending, so each Call must run before its reply. Rewards go to
 * GlobalValue.Coin, to PlayerPrefs keys, or to GlobalValue.TheRecordNumber, which is saved through
 * PlayerPrefsExtend.
 */
using EndlessManager;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Service : MonoBehaviour
{
	public static Service instance;

	public static bool UnityEditor = false;

	public GameObject Lock;

	public Game_Controller JumpDownGameController;
	public CharacterScroller JoyJumpCharacterScroller;

	private OneMoreChanceGUI oneMoreChanceGUI;

	private GameObject MainMenuGUI, GameOverGUI;

	public GameObject BlockMainMenuGui;
	public GameObject HopInPanelGamePLay;

	public GameObject GuoDongOneMainMenu;
	public GameObject GamejumpdownMENU;
	private int JumpDownCanvas;

	public GameObject Group02;

	// Use this for initialization
	void Awake()
	{
		// Later code writes indices 0 and 6 of this array, so it must hold at least seven entries.
		GlobalValue.TheRecordNumber = PlayerPrefsExtend.GetIntArray("TheRecordNumber", 0, 10);
		
		// Time.timeScale is static and survives scene loads, so a scale left at zero by an earlier
		// scene would otherwise freeze this one.
		Time.timeScale = 1;
		// With UnityEditor set to true, every Java call in Awake is skipped, because
		// AndroidJavaClass only reaches a Java activity on a device.
		if (!UnityEditor)
		{
			if (SceneManager.GetActiveScene().name == "Main")
			{
				CallCheckAgain();	
			}
			
			CallVideoAppeared();
			CallCommentAppeared();
		}
		
	}


	void Start()
	{
		// These GUI references exist only in the Ball scene; the video reply for game 5, reward 1
		// uses oneMoreChanceGUI, so that reward needs this scene.
		if (SceneManager.GetActiveScene().name == "Ball")
		{
			MainMenuGUI = GameObject.Find("MainMenuGUI");
			GameObject GUIs = GameObject.Find("GUIs");
			GameOverGUI = GUIs.transform.Find("GameOverGUI").gameObject;
			oneMoreChanceGUI = GUIs.transform.Find("OneMoreChanceGUI").GetComponent<OneMoreChanceGUI>();
		}

		
	}


	void Update()
	{
		// Debug.isDebugBuild is also true in the editor, so K adds 5000 coins there and in
		// development builds.
		if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.K))
		{
			GlobalValue.Coin += 5000;
		}
	}

	/// <summary>
	/// 99 means no purchase is pending; CallPay1 to CallPay6 and GetBudanCallback set it, and a
	/// successful GetPayCallback resets it.
	/// </summary>
	private static int order_num = 99;

	/// <summary>
	/// 游戏内支付
	/// </summary>
	public void CallPay1(int index)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The coins granted later depend only on this order number, not on index, which is just
		// passed to the Java SDKPay method.
		order_num = 1;
		jo.Call("SDKPay", index,order_num);
	}

	public void CallPay2(int index)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		order_num = 2;
		jo.Call("SDKPay", index,order_num);
	}

	public void CallPay3(int index)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		order_num = 3;
		jo.Call("SDKPay", index,order_num);
	}

	public void CallPay4(int index)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		order_num = 4;
		jo.Call("SDKPay", index,order_num);
	}

	public void CallPay5(int index)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		order_num = 5;
		jo.Call("SDKPay", index,order_num);
	}

	public void CallPay6(int index)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		order_num = 6;
		jo.Call("SDKPay", index,order_num);
	}

	//移动支付回调
	public void GetPayCallback(string str)
	{
		

		// bool.Parse accepts "true" or "false" in any case and throws FormatException otherwise; a
		// false reply leaves order_num as it was.
		bool result = bool.Parse(str);
		if (result)
		{
			
			// Order 1 grants 500 coins once, marks TheRecordNumber[0], saves it, and hides the
			// Buy1 button, which must exist at that path under Canvas.
			if (order_num == 1)
			{
				GlobalValue.Coin += 500;
				GlobalValue.TheRecordNumber[0] = 1;
				
				PlayerPrefsExtend.SetIntArray("TheRecordNumber", GlobalValue.TheRecordNumber);
				
				GameObject.Find("Canvas").transform.Find("MainMenuBackground/Shop/MainMenuShop(Clone)/Commodity1/Buy1")
					.gameObject.SetActive(false);
			}
			else if (order_num == 2)
			{
				GlobalValue.Coin += 1000;
			}
			else if (order_num == 3)
			{
				GlobalValue.Coin += 5000;
			}
			else if (order_num == 4)
			{
				GlobalValue.Coin += 10000;
			}
			else if (order_num == 5)
			{
				GlobalValue.Coin += 20000;
			}

			// Resetting after success makes a repeated true reply grant nothing; order 6 and 99
			// fall through every branch and add no coins.
			order_num = 99;
		}
	}

	/// <summary>
	/// 打开墙壁
	/// </summary>
	public void CallInMenu()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("in_Maps_Screen");
	}
	
	
	/// <summary>
	/// 退出墙壁页面
	/// </summary>
	public void CallInGame()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("in_Game_Screen");
	}

	#region 视频广告

	/// <summary>
	/// 视频是否显示
	/// </summary>
	public void CallVideoAppeared()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("get_Show_Video_Button");
	}

	public void GetValueOfVideoCallback(string str)
	{
		GlobalValue.VideoAppear = int.Parse(str);
	}
	
	/// <summary>
	/// 调用视屏
	/// </summary>
	public static int gameID = 99, rewardID = 99;

	public void CallVideo(int _gameID, int _rewardID)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Stored before the ad is shown so GetVideoCallback can pick the reward; the statics keep
		// only the latest request.
		gameID = _gameID;
		rewardID = _rewardID;
		Debug.Log( _gameID+ "+++++" + _rewardID);
		jo.Call("show_Inter_Video_Ad",gameID,rewardID);
	}

	public void GetVideoCallback(string str)
	{
		

		bool result = bool.Parse(str);
		if (result)
		{
			// Reward table by game and reward: 0/1 adds 500 coins, 1/2 adds 30 special points, 2/2
			// adds 20 COINS, 3/2 adds 30 ONEFALL_COINS, 5/1 grants one more chance, 5/2 adds 2
			// SPECIALPOINTS, 6/1 continues the game, 6/2 adds 500 coins; any other pair grants
			// nothing.
			if (gameID == 0)
			{
				if (rewardID == 1)
				{
					GlobalValue.Coin += 500;
				}
			}
			else if (gameID == 1)
			{
				if (rewardID == 1)
				{
					
				}
				else if (rewardID == 2)
				{
					ScoreHandler.instance.specialPoints += 30;
				}
			}
			else if (gameID == 2)
			{
				if (rewardID == 1)
				{
					
				}
				else if (rewardID == 2)
				{
					// PlayerPrefs.GetInt returns 0 for a missing key, so for example CallVideo(2,
					// 2) with COINS at 40 leaves 60, then refreshes the JumpDown coin text.
					PlayerPrefs.SetInt("COINS", PlayerPrefs.GetInt("COINS") + 20);
					JumpDownGameController.UpdateCoinsText();
				}
			}
			else if(gameID == 3){
				
				if (rewardID == 1)
				{
					
				}
				else if(rewardID == 2)
				{
					PlayerPrefs.SetInt("ONEFALL_COINS", PlayerPrefs.GetInt("ONEFALL_COINS") + 30);
					JoyJumpCharacterScroller.UpdateTotalCoins();
				}
			}
			else if(gameID == 4){
				
				if (rewardID == 1)
				{
					
				}
				else if(rewardID == 2)
				{
					
				}
			}
			else if (gameID == 5)
			{
				if (rewardID == 1)
				{
					oneMoreChanceGUI.OnOneMoreChanceButtonClick();
				}
				else if(rewardID == 2)
				{
					PlayerPrefs.SetInt("SPECIALPOINTS", PlayerPrefs.GetInt("SPECIALPOINTS") + 2);
					// The in-memory value is read back from the saved key rather than incremented,
					// so both hold the same total.
					ScoreHandler.instance.specialPoints = PlayerPrefs.GetInt("SPECIALPOINTS");
				}
				
			}
			else if (gameID == 6)
			{
				if (rewardID == 1)
				{
					PGameManager.Instance.SetContinueGame();
				}
				else if(rewardID == 2)
				{
					GlobalValue.Coin += 500;
				}
				
			}
			
			
			
			// Only gameID is reset; rewardID keeps its value until the next CallVideo.
			gameID = 99;

		}
		else if (gameID == 6 && rewardID == 1)
		{
			// ReviveBtn has hidden the revive screen: a video not watched ends the game, as Skip does.
			PGameManager.Instance.GameOver();
		}
	}

	#endregion

	#region 评论

	public void CallCommentAppeared()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("get_Show_Cm_Button");
	}

	public void GetValueOfCommentCallback(string str)
	{
		// MainManager.Start reads this value: 1 shows its Lock, any other value hides it.
		GlobalValue.CommentAppear = int.Parse(str);
	}

	public static int order_num2 = 99;

	public void CallComment(int num)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// MainManager passes 2 while its Lock is shown; GetCmCallback uses this number to choose
		// the reward.
		order_num2 = num;
		jo.Call("show_Cm_Dialog",order_num2);
	}

	public void GetCmCallback(string str)
	{
		bool result = bool.Parse(str);
		if (result)
		{
			// Order 1 adds 5000 coins and records TheRecordNumber[6]; in the Ball scene it also
			// hides this Lock, which must be assigned there.
			if (order_num2 == 1)
			{
				GlobalValue.Coin += 5000;
				GlobalValue.TheRecordNumber[6] = 1;
				PlayerPrefsExtend.SetIntArray("TheRecordNumber", GlobalValue.TheRecordNumber);
				
				if (SceneManager.GetActiveScene().name == "Ball")
				{
					Lock.SetActive(false);
					GlobalValue.TheRecordNumber[6] = 1;
					PlayerPrefsExtend.SetIntArray("TheRecordNumber", GlobalValue.TheRecordNumber);
				}
				
			}
			else if (order_num2 == 2)
			{
				
				// Order 2 unlocks the locked game by hiding Lock, so Lock must be assigned in the
				// scene that calls CallComment(2).
				Lock.SetActive(false);
				GlobalValue.TheRecordNumber[6] = 1;
				PlayerPrefsExtend.SetIntArray("TheRecordNumber", GlobalValue.TheRecordNumber);

			}

			order_num2 = 99;
			// Asks again for the comment flag so GlobalValue.CommentAppear is refreshed after the
			// dialog.
			CallCommentAppeared();
		}
	}

	#endregion

	#region 互推

	public void CallHutuiAppeared()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("get_Show_Hutui_Button");
	}

	public void GetValueOfHutuiCallback(string str)
	{
		GlobalValue.HutuiAppear = int.Parse(str);
	}

	public void CallHutui()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("go_To_Hutui_App_Detail");
	}

	#endregion

	public void CallCdkey()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("show_Ex_Dialog");
	}

	public void GetEx_ID(string str)
	{
		// Codes 1 to 10 each add 500 times the code, so 4 adds 2000; any other value grants
		// nothing.
		int result = int.Parse(str);
		if (result == 1)
		{
			GlobalValue.Coin += 500;
		}
		else if (result == 2)
		{
			GlobalValue.Coin += 1000;
		}
		else if (result == 3)
		{
			GlobalValue.Coin += 1500;
		}
		else if (result == 4)
		{
			GlobalValue.Coin += 2000;
		}
		else if (result == 5)
		{
			GlobalValue.Coin += 2500;
		}
		else if (result == 6)
		{
			GlobalValue.Coin += 3000;
		}
		else if (result == 7)
		{
			GlobalValue.Coin += 3500;
		}
		else if (result == 8)
		{
			GlobalValue.Coin += 4000;
		}
		else if (result == 9)
		{
			GlobalValue.Coin += 4500;
		}
		else if (result == 10)
		{
			GlobalValue.Coin += 5000;
		}
	}

	public void CallGetNoTest_BL()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("get_NoTest_BL");
	}

	public void GetPercentCallback(string str)
	{
		GlobalValue.GetNoTest_BL = int.Parse(str);
	}

	public void CallBudan()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("check_Budan_Now");
	}

	public void GetBudanCallback(string str)
	{
		int result = int.Parse(str);
		// A nonzero reply is replayed as a successful purchase of that order number, so 3 adds
		// 5000 coins through GetPayCallback; 0 does nothing.
		if (result != 0)
		{
			order_num = result;
			GetPayCallback("true");
		}
	}


	public void CallShowAdsLevel()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("get_Show_Ad_Level");
	}

	public void GetShowAdsLevel(string str)
	{
		GlobalValue.GetShowAdsLevel = int.Parse(str);
	}

	public void CallShowAds()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("show_Inter_Ad");
	}

	public void CallCheckAgain()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("checkSendFlag_Again");
	}

	public void CallShowToast(string message)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("showToast", message);
	}

	public void GameExit()
	{
		// The exit call reaches Java only from the Main scene; in any other scene this method does
		// nothing.
		if (SceneManager.GetActiveScene().name == "Main")
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("gameExit");
		}
	}

	public void OpenMoreGame()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("JD_MoreGame");
	}

	public void OpenInfo()
	{
		GameObject Canvas = GameObject.Find("Canvas");
		// Transform.Find also finds inactive children, which GameObject.Find does not, so a hidden
		// Information panel can be found and shown.
		GameObject Information = Canvas.transform.Find("Information").gameObject;
		if (Information!=null)
		{
			Information.SetActive(true);
		}
	}
}
