using System;
using UnityEngine;
using Gley.GameServices;
using CydaFen;

/// <summary>
/// Google Play Games connection: the silent connect at boot, the settings button's connect, the
/// connection state the settings dialog asks for, and the cloud-save requests of PlayerSave.
/// Only the sign-in of the game-services plug-in is available; there is no saved-game service
/// behind it, so the server is never found holding data (boot goes on with the local save) and
/// cloud saves and clears have nothing to reach.
/// </summary>
public class GPGHandler : AutoGenManagers<GPGHandler>
{
	bool isInit;
	bool isConnected;

	/// <summary>
	/// Registers the request and event handlers once; they live as long as this manager, which
	/// sits under the persistent AutoGenManagers root.
	/// </summary>
	public void Init()
	{
		if (isInit)
			return;
		isInit = true;
		Req.Ins.RegisterHandle(GameEvent.AskForGPConnection.ToString(), OnAskForGPConnection, gameObject);
		Evt.Ins.AutoRegister(GameEvent.Input_ConnectToGP.ToString(), OnInputConnectToGP, gameObject);
		Evt.Ins.AutoRegister(GameEvent.Input_ClearGPGData.ToString(), OnInputClearGPGData, gameObject);
		Evt.Ins.AutoRegister(GameEvent.RequestSaveDataToClound.ToString(), OnRequestSaveDataToClound, gameObject);
	}

	/// <summary>
	/// Connects without any dialog, and only for a player who connected once before. Whether it
	/// connects or not, the server is told to hold no data and the callback runs a frame later (as a sign-in answers), so the
	/// boot always goes on.
	/// </summary>
	public void SilentConnect(Action onComplete)
	{
		isConnected = PlayerSave.Ins.HaveBeenConnected() && GameServicesSignIn.IsLoggedIn();
		PlayerSave.Ins.SetGPGDataExist(false);
		Evt.Ins.Fire(GameEvent.UpdateUI_ConnectionStatus.ToString(), isConnected);
		if (onComplete != null)
		{
			StartCoroutine(Utils.WaitFor(0f, onComplete));
		}
	}

	/// <summary>
	/// True while not connected, meaning the player can still connect.
	/// </summary>
	object OnAskForGPConnection(object[] data)
	{
		return !isConnected;
	}

	/// <summary>
	/// The player's connect: succeeds when the player is signed in to the game service; otherwise a
	/// notice says so and nothing changes.
	/// </summary>
	void OnInputConnectToGP(object obj)
	{
		if (!isConnected)
		{
			isConnected = GameServicesSignIn.IsLoggedIn();
			if (isConnected)
			{
				PlayerSave.Ins.SetHaveBeenConnected(true);
			}
			else
			{
				Debug.Log("GPGHandler: not signed in to the game service, connect failed");
				Crl<Notice>.Ins.ShowNotice("Can not connect to Google Play Games");
			}
		}
		Evt.Ins.Fire(GameEvent.UpdateUI_ConnectionStatus.ToString(), isConnected);
	}

	/// <summary>
	/// Cheat: forget the server copy. There is no saved-game service, so only the flag is reset.
	/// </summary>
	void OnInputClearGPGData(object obj)
	{
		PlayerSave.Ins.SetGPGDataExist(false);
		Debug.Log("GPGHandler: no saved-game service, nothing to clear on the server");
	}

	/// <summary>
	/// PlayerSave sends its JSON on every save. Connected or not, there is no saved-game service to
	/// take it, so the local PlayerPrefs copy stays the only one and the request is dropped.
	/// </summary>
	void OnRequestSaveDataToClound(object obj)
	{
	}
}
