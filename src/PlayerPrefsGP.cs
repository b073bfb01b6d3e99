/*
 * On enable, it calls LoadUserData if the local user is already authenticated with the social
 * platform. Otherwise, if the Play Games instance exists and has autoConnect set, it connects
 * first and then calls LoadUserData.
 */
using GooglePlayGames;
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class PlayerPrefsGP : MonoBehaviour 
{

	void OnEnable () 
	{
		if(Social.localUser.authenticated)
		{
			LoadUserData();
		}
		else
		{
			if(PlayGamesInstance.Instance) 
			{
				if(PlayGamesInstance.Instance.autoConnect)
				{
					PlayGamesInstance.Instance.Connect();
					LoadUserData();
				}
			}
		}
	}

	void OnDisable () 
	{
	}

	private bool LoadUserData()
	{
		return true;
	}
}
