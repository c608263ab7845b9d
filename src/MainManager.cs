/*
 * Drives the hub menu: shows GlobalValue.Coin every frame, loads one game scene per button, and
 * sends the reward button to Service.CallCdkey.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MainManager : MonoBehaviour
{
	public GameObject Lock;
	public Service service;

	public Text coinText;
	
	
	void Start()
	{
		if (GlobalValue.CommentAppear == 1)
		{
			Lock.SetActive(true);
		}
		else
		{
			Lock.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		coinText.text = GlobalValue.Coin.ToString();
	}

	#region Games

	public void OngfdppBtnClick()
	{
		SceneManager.LoadScene("Menu");
	
	}

	public void OnjumpdownBtnClick()
	{
		SceneManager.LoadScene("JumpDown");
		
	}

	public void OnjoyjumpBtnClick()
	{
		SceneManager.LoadScene("JoyJump");
		
	}

	public void OnjumpjumpBtnClick()
	{
		// Lock is shown in Start when GlobalValue.CommentAppear is 1; while shown, this click
		// opens comment dialog 2, whose success hides Lock.
		if (Lock.activeSelf)
		{
			service.CallComment(2);
		}
		else
		{
			SceneManager.LoadScene("jumpjump");
		}
	}

	public void OnwuliBtnClick()
	{
		SceneManager.LoadScene("Ball");
	}

	public void OntuseBtnClick()
	{
		SceneManager.LoadScene("tuse");
	}
	#endregion
	

	public void OnRewardBtnClick()
	{
		service.CallCdkey();
	}
}
