/*
 * Starts store purchases through SDKBoxHandler and applies their results in the callback. On
 * success, each handler fires OnPlayerBoughtSomeThingFromStore, grants the goods and schedules a
 * save; a failure is only logged. The first-pay pack and material packs go to the inbox, while
 * coin packs add coins directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using SDK;

//this Class the context-controller for game shop
public class StoreCrl : MonoBehaviour{
	public static StoreCrl Ins;

	private static Action abj;

	void Awake(){
		Ins = this.GetComponent<StoreCrl> ();
	}

	public bool IsInitedIAP(){
		return SDKBoxHandler.Ins.IsInited ();
	}

	public void RequestIAP(){
		// The view's OnIAPRequestSuccess runs as the callback given to SetInited.
		SDKBoxHandler.Ins.SetInited (() => {
			Crl<StoreView>.Ins.OnIAPRequestSuccess();
		});
	}

	public void OnPressBuyFirstPay(){
		SalePack firstPayPack = Config.Get<SaleCfg> (CydaFen.ObjID.Sale).firstPaySale;

		SDKBoxHandler.Ins.Buy (firstPayPack.globalID, (isSuccess, failedMsg) => {
			if(isSuccess){
				Evt.Ins.Fire(CydaFen.GameEvent.OnPlayerBoughtSomeThingFromStore.ToString(), firstPayPack);
				PlayerSave.Ins.SendToInbox (firstPayPack.listSale);
				// Marks the one-time first-pay offer as used.
				PlayerSave.Ins.SetFirstPayComplete (true);
				Crl<StoreView>.Ins.OnBuyFirstPaySuccess ();
				PlayerSave.Ins.ScheduleSave();
			}else{
				MDebug.Ins.Log ("purchase failed : " + failedMsg);
			}
		});
	}

	public void OnBuyCoinPackage(int idx){
		List<SalePack> listCoinPack = Config.Get<SaleCfg>(CydaFen.ObjID.Sale).listCoinSale;

		// idx indexes listCoinSale directly, so it must be within the range of configured coin
		// packs.
		SalePack buyCoinPack = listCoinPack[idx];
		SDKBoxHandler.Ins.Buy (buyCoinPack.globalID, (isSuccess, failedMsg) => {
			if(isSuccess){
				// Coin packs grant only the amount of their first sale entry.
				int coinAmount = buyCoinPack.listSale[0].amount;
				Evt.Ins.Fire(CydaFen.GameEvent.OnPlayerBoughtSomeThingFromStore.ToString(), buyCoinPack);
				PlayerSave.Ins.AddCoin(coinAmount);
				PlayerSave.Ins.ScheduleSave();
				Crl<StoreView>.Ins.OnBuyCoinSuccess (coinAmount);
			}else{
				MDebug.Ins.Log ("purchase failed : " + failedMsg);
			}
		});
	}

	public void OnBuyMaterialPack(string globalID){
		// The pack is looked up by global ID, and that pack's own globalID is what gets bought.
		SalePack matPack = Config.Get<SaleCfg> (CydaFen.ObjID.Sale).GetSalePack(globalID);
		SDKBoxHandler.Ins.Buy (matPack.globalID, (isSuccess, failedMsg) => {
			if(isSuccess){
				Evt.Ins.Fire(CydaFen.GameEvent.OnPlayerBoughtSomeThingFromStore.ToString(), matPack);
				PlayerSave.Ins.SendToInbox (matPack.listSale);
				Crl<StoreView>.Ins.OnBuyMaterialSuccess ();
				PlayerSave.Ins.ScheduleSave();
			}else{
				MDebug.Ins.Log ("purchase failed : " + failedMsg);
			}
		});
	}
}
