using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using CydaFen;

/// <summary>
/// The third-person HUD under the master canvas: the move stick, the look area, the attack and
/// interact buttons and the menu buttons, each sending its Input_ event; it also shows the
/// resources just gained or spent.
/// </summary>
public class TPSView : Crl<TPSView>
{
	// Move stick: the offset from where the finger went down, divided by joyStickRadius (pixels)
	// and kept within length 1, is the Input_JoyStick value.
	public HoldDownableButton joyStick;
	public RectTransform joyStickKnob;
	public float joyStickRadius = 100f;

	// Dragging here turns the view (Input_DragOrientation with the drag delta in pixels).
	public Dragable lookArea;

	// Held down: Input_PlayerPressAtk; released: Input_PlayerReleaseAtk.
	public HoldDownableButton btnAtk;

	// Shown only while an interactable object is aimed at within interactDistance; its text names
	// the interaction.
	public MButton btnInteract;
	public Text txtInteract;
	public LayerMask interactLayer = -1;
	public float interactDistance = 2.5f;

	public MButton btnInventory;
	// Blueprint and modify exist only at the player's home, where building happens.
	public MButton btnBluePrint;
	public MButton btnModifyHome;
	public MButton btnShop;
	public MButton btnAchievement;
	public MButton btnWorldMap;

	// Hidden template row (children "Icon" Image and "Amount" Text) copied once per resource shown
	// by ShowHarvestResource; the rows go after harvestShowSec.
	public GameObject harvestItemSample;
	public float harvestShowSec = 2f;

	Vector2 joyStickDownPos;
	bool isJoyStickMoved;
	bool isAtkHeld;
	Transform detectedTF;
	InteractionType shownType = InteractionType.None;
	List<GameObject> listHarvestRow = new List<GameObject>();
	Coroutine routineHideHarvest;

	void Start()
	{
		harvestItemSample.SetActive(false);

		joyStick.AddHoldDownAction(OnJoyStickDown);
		joyStick.AddDragAction(OnJoyStickDrag);
		joyStick.AddReleaseAction(OnJoyStickRelease);
		lookArea.SetActionOnDrag(delegate (Vector2 delta) {
			Evt.Ins.Fire(GameEvent.Input_DragOrientation.ToString(), delta);
		});
		btnAtk.AddHoldDownAction(delegate (PointerEventData data) {
			isAtkHeld = true;
			Evt.Ins.Fire(GameEvent.Input_PlayerPressAtk.ToString());
		});
		btnAtk.AddReleaseAction(delegate (PointerEventData data) {
			isAtkHeld = false;
			Evt.Ins.Fire(GameEvent.Input_PlayerReleaseAtk.ToString());
		});

		btnInteract.SetAction(OnPressInteract);
		btnInventory.SetAction(FireOnPress, GameEvent.Input_OpenInventory);
		btnBluePrint.SetAction(FireOnPress, GameEvent.Input_OpenBluePrint);
		btnModifyHome.SetAction(FireOnPress, GameEvent.Input_ModifyHome);
		btnShop.SetAction(FireOnPress, GameEvent.Input_OpenShop);
		btnAchievement.SetAction(FireOnPress, GameEvent.Input_Achievement);
		btnWorldMap.SetAction(FireOnPress, GameEvent.Input_EnterWorldMap);
	}

	void OnEnable()
	{
		bool atHome = SceneManager.GetActiveScene().name == Const.SCENENAME_PLAYERHOME;
		btnBluePrint.gameObject.SetActive(atHome);
		btnModifyHome.gameObject.SetActive(atHome);
	}

	/// <summary>
	/// Whatever the hidden HUD was holding is let go: the stick returns to rest, the attack button
	/// is released and the highlight is dropped.
	/// </summary>
	void OnDisable()
	{
		if (isJoyStickMoved)
			OnJoyStickRelease(null);
		if (isAtkHeld)
		{
			isAtkHeld = false;
			Evt.Ins.Fire(GameEvent.Input_PlayerReleaseAtk.ToString());
		}
		SetDetected(null, default(RaycastHit));
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		RaycastHit hit;
		Transform masterTF;
		InteractionType type;
		bool found = Detect(out hit, out masterTF, out type);

		btnInteract.gameObject.SetActive(found);
		if (found && type != shownType && txtInteract != null)
			txtInteract.text = Language.Ins.Get(type.ToString());
		shownType = found ? type : InteractionType.None;
		SetDetected(found ? masterTF : null, hit);
	}

	/// <summary>
	/// OnDetectedTransform (the ray hit, or null when lost) is sent only when the aimed object
	/// changes.
	/// </summary>
	void SetDetected(Transform masterTF, RaycastHit hit)
	{
		if (masterTF == detectedTF)
			return;
		detectedTF = masterTF;
		if (masterTF != null)
			Evt.Ins.Fire(GameEvent.OnDetectedTransform.ToString(), hit);
		else
			Evt.Ins.Fire(GameEvent.OnDetectedTransform.ToString(), null);
	}

	/// <summary>
	/// The object the player aims at (the player's GetRayCastHit through interactLayer), if it is a
	/// land object within interactDistance of the player that offers an interaction.
	/// </summary>
	bool Detect(out RaycastHit hit, out Transform masterTF, out InteractionType type)
	{
		hit = default(RaycastHit);
		masterTF = null;
		type = InteractionType.None;
		if (LandCrl.Ins == null || LandCrl.Ins.mainCharTF == null || LandView.Ins == null)
			return false;

		Transform playerTF = LandCrl.Ins.mainCharTF;
		object[] cast = Req.Ins.Get(GameEvent.GetRayCastHit.ToString(), playerTF, (int)interactLayer) as object[];
		if (cast == null)
			return false;
		hit = (RaycastHit)cast[0];
		if (hit.collider == null)
			return false;

		Vector3 offset = hit.point - playerTF.position;
		offset.y = 0f;
		if (offset.sqrMagnitude > interactDistance * interactDistance)
			return false;

		Transform hitTF = hit.collider.transform;
		IPlayerInteractable delegateInteract = hitTF.GetComponent<IPlayerInteractable>();
		masterTF = delegateInteract != null ? delegateInteract.GetMasterTransform() : GameUtil.Ins.GetMasterTF(hitTF);
		if (masterTF == null || masterTF == playerTF || LandView.Ins.GetBaseSaveOnLand(masterTF.gameObject) == null)
			return false;

		type = GetInteractType(hitTF, masterTF);
		return type != InteractionType.None;
	}

	/// <summary>
	/// Interactable2's answer (on the hit collider's object or the master) wins, since it turns
	/// damaged structures into repair and rubble into salvage; otherwise the master's enabled
	/// Interactable gives its type.
	/// </summary>
	InteractionType GetInteractType(Transform hitTF, Transform masterTF)
	{
		object asked = Req.Ins.Get(hitTF.gameObject, GameEvent.AskForInteractType.ToString());
		if (asked == null && hitTF != masterTF)
			asked = Req.Ins.Get(masterTF.gameObject, GameEvent.AskForInteractType.ToString());
		if (asked != null)
			return (InteractionType)asked;

		Interactable interactable = masterTF.GetComponent<Interactable>();
		if (interactable != null && interactable.isEnable)
			return interactable.interactType;
		return InteractionType.None;
	}

	void OnPressInteract(object wasted)
	{
		RaycastHit hit;
		Transform masterTF;
		InteractionType type;
		if (Detect(out hit, out masterTF, out type))
			Evt.Ins.Fire(GameEvent.Input_Interact.ToString(), masterTF, type, hit.point);
	}

	void FireOnPress(object evt)
	{
		Evt.Ins.Fire(evt.ToString());
	}

	void OnJoyStickDown(PointerEventData data)
	{
		joyStickDownPos = data.position;
	}

	void OnJoyStickDrag(PointerEventData data)
	{
		Vector2 nav = (data.position - joyStickDownPos) / joyStickRadius;
		if (nav.sqrMagnitude > 1f)
			nav = nav.normalized;
		isJoyStickMoved = true;
		SetKnob(nav);
		Evt.Ins.Fire(GameEvent.Input_JoyStick.ToString(), nav);
	}

	void OnJoyStickRelease(PointerEventData data)
	{
		// A tap that never moved sends nothing, since any stick input stops a harvest in progress.
		if (!isJoyStickMoved)
			return;
		isJoyStickMoved = false;
		SetKnob(Vector2.zero);
		Evt.Ins.Fire(GameEvent.Input_JoyStick.ToString(), Vector2.zero);
	}

	void SetKnob(Vector2 nav)
	{
		if (joyStickKnob != null)
			joyStickKnob.anchoredPosition = nav * joyStickRadius;
	}

	/// <summary>
	/// Replaces the rows shown before with one "+N name" (gained) or "-N name" (spent) row per
	/// resource; resources with nothing moved are left out.
	/// </summary>
	public void ShowHarvestResource(List<ResourcePack> listRes, bool isGain)
	{
		if (!isActiveAndEnabled)
			return;

		ClearHarvestRows();
		foreach (ResourcePack rpack in listRes)
		{
			if (rpack.amount <= 0)
				continue;
			GameObject row = Instantiate(harvestItemSample);
			row.SetActive(true);
			Utils.SetParent(row.transform, harvestItemSample.transform.parent);
			Utils.FindDeepChild(row.transform, "Icon").GetComponent<Image>().sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(rpack.objID);
			DetailInfoCfg detailCfg = GameUtil.Ins.GetCfg<DetailInfoCfg>(rpack.objID);
			string resName = detailCfg != null ? Language.Ins.Get(detailCfg.name) : rpack.objID.ToString();
			Utils.FindDeepChild(row.transform, "Amount").GetComponent<Text>().text = (isGain ? "+" : "-") + rpack.amount + " " + resName;
			listHarvestRow.Add(row);
		}

		if (routineHideHarvest != null)
			StopCoroutine(routineHideHarvest);
		routineHideHarvest = StartCoroutine(Utils.WaitFor(harvestShowSec, ClearHarvestRows));
	}

	void ClearHarvestRows()
	{
		foreach (GameObject row in listHarvestRow)
			Destroy(row);
		listHarvestRow.Clear();
	}
}
