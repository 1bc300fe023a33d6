/*
 * Places and moves structures on a square grid centred on the origin, seen through a top-view
 * camera. In build mode a semi-transparent template instance follows taps. Confirm checks the
 * build limit and materials, hands the piece to LandCrl, and then searches for the next cell to
 * suggest. In edit mode a tapped structure frees its own cells so it can be moved or rotated;
 * confirm writes its new transform to the save, and cancel puts it back where the save has it.
 * isInBuildMode and isInEditMode decide whether tap, rotate, delete and confirm act on structTemp
 * or editStruct. Every fit test reads LandCrl's occupied-cell list. OnPressBuild or OnPressModify
 * must run before taps and before End.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LandBuilder : MonoBehaviour {
	/// <summary>
	/// Holds the piece being placed or edited: object type, variant, footprint corner, scene
	/// instance and facing.
	/// </summary>
	private class StructureTemplate {
		public CydaFen.ObjID objID;
		public CydaFen.BuildVarID varID;
		/// <summary>
		/// Lowest-x, lowest-y cell of the footprint. GetCells expands from here toward +x and +y by
		/// the size for the current orientation.
		/// </summary>
		public Vector2Int cornerCell;
		public GameObject gameobj;
		public CydaFen.Orientation orientation;
		private int rotateIdx;
		/// <summary>
		/// Filled only for editStruct, before its instance is moved to Ignore Raycast. Confirm,
		/// cancel and End hand it back to Utils.LoadGameObjLayer.
		/// </summary>
		public Dictionary<GameObject, int> prevGOLayerInfo;
	}

	public Camera topViewCam;
	public Transform homeLand;
	/// <summary>
	/// Set in Awake to this component, so other scripts reach the builder through LandBuilder.Ins.
	/// </summary>
	[NonSerialized]
	public static LandBuilder Ins;

	private Transform gridPlane;

	private bool isInBuildMode;
	private bool isInEditMode;
	/// <summary>
	/// structTemp is the build-mode template and editStruct the edit-mode one. Tap and rotate pick
	/// between them by isInEditMode.
	/// </summary>
	private StructureTemplate structTemp;
	private StructureTemplate editStruct;
	/// <summary>
	/// The live land object picked for editing. CancelEditMode restores its diffuse shader and
	/// clears it.
	/// </summary>
	private GameObject editGameObj;

	private Shader shaderDiffuse;
	private Shader shaderSemiTrans;

	/// <summary>
	/// The 3x3 block around the main character, added as occupied while the view is open so nothing
	/// is placed on the player. End removes these cells again.
	/// </summary>
	private List<Vector2Int> listPlayerCells;

	private int pickObjLayer;

	/// <summary>
	/// Half-alpha red and green tints for the semi-transparent shader, showing whether the piece
	/// can be placed.
	/// </summary>
	private Color buildNotAvailableColor = new Color(1, 0.5f, 0.5f, 0.5f);
	private Color buildAvailableColor = new Color(0.5f, 1, 0.5f, 0.5f);
	/// <summary>
	/// Corner of the last confirmed placement, or nullVec2 before the first one. The step between
	/// two placements sets the direction of the next suggestion.
	/// </summary>
	private Vector2Int prevBuildCorner = CydaFen.Const.nullVec2;

	private void Awake () {
		// Layer mask for GetSelectedGO, so tap picking only hits the pick layer.
		pickObjLayer = LayerMask.GetMask(new string[] { CydaFen.Const.LAYERNAME_OBJPICK });
		Ins = GetComponent<LandBuilder>();
	}

	void Start () {

		// Until bootstrap has loaded, Start registers itself as a callback and does nothing else.
		// Listener registration and shader lookups therefore happen only on the second run.
		if (!GlobalController.Ins.IsBootStrapLoaded) {
			GlobalController.Ins.AddOnBootStrapLoaded ( delegate () { this.Start(); } );
			return;
		}

		// The register-if-absent call keeps the listener from being added twice if Start runs
		// again.
		EventManager.registerIfNotRegister (CydaFen.GameEvent.Input_TopViewTap.ToString (), OnTap);

		gridPlane = homeLand.FindDeepChild ("GridPlane");
		shaderDiffuse = Shader.Find("Mobile/Diffuse");
		shaderSemiTrans = Shader.Find("Mobile/Diffuse_SemiTrans");
	}

	private void OnDestroy () {
		EventManager.removeListener (CydaFen.GameEvent.Input_TopViewTap.ToString (), OnTap);
	}

	/// <summary>
	/// Switches the template to another object or variant. structTemp must already exist, which
	/// OnPressBuild ensures. OnChangeBuild finds a cell for the new type; the template is then
	/// rebuilt with the variant, keeping the previous instance's position and rotation.
	/// </summary>
	public void OnSelectBuilVar ( CydaFen.ObjID objID , CydaFen.BuildVarID buildVarID = CydaFen.BuildVarID.None ) {
		CancelEditMode ();
		
		if ( structTemp.objID == objID && structTemp.varID == buildVarID ) {
			return;
		}

		OnChangeBuild ( objID );
		structTemp = CreateNewStrucTemplate ( structTemp , objID , buildVarID );
		SetGameObjectWithShader ( structTemp.gameobj , shaderSemiTrans , buildAvailableColor );
		Crl<BuildView>.Ins.SetInspectorPanelInBuildMode ( structTemp.varID );
	}

	/// <summary>
	/// Converts a screen point to the world point on the y = 0 ground plane, for use with
	/// GetCellCoord.
	/// </summary>
	private Vector3 GetGroundPosFromTouch ( Vector2 touchPos ) {
		Ray r = topViewCam.ScreenPointToRay ( touchPos );
		Plane p = new Plane ( Vector3.up , 0 );
		float enter = 0.0f;
		p.Raycast ( r , out enter );
		// The hit point is computed from the ray's origin along its direction. If the ray misses
		// the ground plane, enter stays 0 and this gives the point under the ray's origin.
		Vector3 inter = r.origin + r.direction * enter;
		inter.y = 0.0f;
		return inter;
	}

	/// <summary>
	/// data is a Vector2 screen position when it comes from the tap event, or a Vector2Int cell
	/// when OnChangeBuild and OnTapConfirm call this directly. In build or edit mode the active
	/// template moves to the cell. Otherwise the tap selects an existing structure for editing.
	/// </summary>
	private void OnTap ( object data ) {
		GameObject objToFocus = null;
		Crl<BuildView>.Ins.ShowBuildPanel ( true );
		if ( isInBuildMode || isInEditMode ) {

			Vector2Int cell;

			// Internal callers pass a cell, so no raycast is needed.
			if ( data is Vector2Int ) {
				cell = ( Vector2Int ) data;
			} else {
				Vector2 pos = ( Vector2 ) data;
				Vector3 inter = GetGroundPosFromTouch ( pos );
				cell = GetCellCoord ( inter );
			}

			StructureTemplate currentStructTemp = structTemp;
			if ( isInEditMode ) {
				currentStructTemp = editStruct;
			}


			TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg>( currentStructTemp.objID );


			// A fence takes the first orientation, starting from its current one, that does not
			// face back at a neighbouring fence. If all are rejected, the tap is ignored.
			if ( tagCfg != null && tagCfg.IsTag ( CydaFen.ObjTag.Fence ) ) {
				int availableOri = FindFenceAvailableRotation ( cell , currentStructTemp.orientation );
				if ( availableOri == -1 ) {
					return;
				} else {
					currentStructTemp.orientation = ( CydaFen.Orientation ) availableOri;
				}
			}

			CydaFen.Orientation modOri = currentStructTemp.orientation;
			bool fits = GetRotationThatFixAtCorner ( currentStructTemp.objID , cell , currentStructTemp.orientation , out modOri );

			if ( !fits ) {
				return;
			}

			// The tap moves the piece only if it fits with its current orientation. If it would
			// fit only after switching to the other axis, the tap is ignored instead of rotating
			// the piece.
			if ( modOri != currentStructTemp.orientation ) {
				return;
			}

			currentStructTemp.cornerCell = cell;
			// The instance sits at the centre of its footprint. For example, corner (2,3) with
			// size (2,1) gives (3, 0, 3.5).
			currentStructTemp.gameobj.transform.position = GetCenterPos3D ( cell , GetSize ( currentStructTemp.objID , currentStructTemp.orientation ) );
			currentStructTemp.gameobj.transform.rotation = Quaternion.Euler ( 0 , Config.GetRotationDegree ( currentStructTemp.orientation ) , 0 );
			SetGameObjectWithShader ( currentStructTemp.gameobj , shaderSemiTrans , buildAvailableColor );


			ShowGreenCell ( currentStructTemp );

			Crl<BuildView>.Ins.SetInspectorPanelInBuildMode ( currentStructTemp.varID );

			objToFocus = currentStructTemp.gameobj;
		} else {

			// Not in a mode: the tap tries to pick a placed structure.
			CancelEditMode();

			Vector2 pos = ( Vector2 ) data;

			var touchedGO = GetSelectedGO ( pos );
			var bs = LandView.Ins.GetBaseSaveOnLand ( touchedGO );
			// null means the tap hit nothing, or an object with no save on the land.
			if ( bs == null ) {
				return;
			}

			TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg> ( bs );
			// Only objects whose tag config carries the Structure tag can be edited.
			if ( tagCfg == null || !tagCfg.IsTag ( CydaFen.ObjPath.Structure ) ) {
				return;
			} 

			var go = LandView.Ins.GetGOOnLand(bs);
			objToFocus = go;
			if ( go != null ) {
				editGameObj = go;
				SetGameObjectWithShader ( editGameObj , shaderSemiTrans , buildAvailableColor );
			}

			Crl<BuildView>.Ins.ShowBuildPanel ( true );
			isInEditMode = true;

			editStruct = new StructureTemplate ();
			// The layers are saved before CreateNewStrucTemplate moves the object to Ignore
			// Raycast, so the original layers can be restored later.
			editStruct.prevGOLayerInfo = Utils.SaveGameObjLayer ( editGameObj );
			editStruct = CreateNewStrucTemplate ( editStruct , bs , editGameObj );

			// The structure's own cells are freed so it can be moved onto or across its old spot.
			// Confirm or cancel marks them occupied again.
			LandCrl.Ins.RemoveOccupiedCell ( LandCellCrl.Ins.GetCells ( GetSize ( editStruct.objID , editStruct.orientation ) , editStruct.cornerCell ) );
			LandCrl.Ins.ShowOccupiedCells ();
			ShowGreenCell ( editStruct );
		}

		// Pans the camera to the moved or selected object.
		if ( objToFocus != null ) {
			Crl<BuildView>.Ins.worldDrag.MoveToCamTarget ( objToFocus.transform , 1 );
		}
	}

	/// <summary>
	/// Raycasts only against the pick layer and returns the object GameUtil.GetMasterTF gives for
	/// the hit collider, or null on a miss.
	/// </summary>
	private GameObject GetSelectedGO ( Vector2 screenPoint ) {
		Ray r = topViewCam.ScreenPointToRay ( screenPoint );
		RaycastHit hit;
		if ( Physics.Raycast ( r , out hit , Mathf.Infinity , pickObjLayer ) ) {
			var master = GameUtil.Ins.GetMasterTF ( hit.collider.transform );
			return master.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Enters build mode and looks for a spot for objID near the template's current corner. It
	/// first tries the same corner, possibly on the other axis. It then tries rings of growing
	/// distance until one ring has a fitting cell or the distance reaches HOMELAND_SIZE.
	/// </summary>
	public void OnChangeBuild ( CydaFen.ObjID objID ) {
		CancelEditMode ();
		isInBuildMode = true;
		Vector2Int posFound = structTemp.cornerCell;
		CydaFen.Orientation modifiedOri = structTemp.orientation;
		// try go same corner with different orientation
		bool foundEmptySpace = GetRotationThatFixAtCorner ( objID , structTemp.cornerCell , modifiedOri , out modifiedOri );

		// if same position with different orientation is not fitting , check adjacent closest cell
		if ( !foundEmptySpace ) {

			// Safety counter: infCount reaches 100 on the 99th pass, before that pass runs, so at
			// most 98 rings are scanned.
			int infCount = 1;
			int distance = 1;
			while ( true ) {
				infCount++;
				if ( infCount == 100 ) {
					Debug.LogError ("inf loop");
					return;
				}
				var cells = FindAdjacentCell ( distance , structTemp.cornerCell );

				foreach ( Vector2Int cell in cells ) {
					if ( !IsCellValid ( cell ) ) {
						continue;
					}
					// modifiedOri is both input and out. A failed check can leave it switched to
					// the other axis, and the next candidate then starts from that orientation.
					foundEmptySpace = GetRotationThatFixAtCorner ( objID , cell , modifiedOri , out modifiedOri );
					if ( foundEmptySpace ) {
						posFound = cell;
						break;
					}
				}
				if ( foundEmptySpace ) {
					break;
				}
				if ( distance >= CydaFen.Const.HOMELAND_SIZE ) {
					break;
				}
				distance++;

			}
		}

		// On success the instance is rebuilt for objID and OnTap moves it to the found cell. On
		// failure OnTapDelete discards the template, since build mode was set above.
		if ( foundEmptySpace ) {
			structTemp.orientation = modifiedOri;
			structTemp.cornerCell = posFound;
			CreateNewStrucTemplate ( structTemp , objID );
			OnTap ( structTemp.cornerCell );
		} else {
			Crl<Notice>.Ins.ShowNotice ( "Not enough space to build" , false );
			OnTapDelete ();
			return;
		}

		// Objects that have variations start on the Original variant; all others use None.
		var buildVarCfg = GameUtil.Ins.GetCfg<BuildVariationCfg> ( objID );
		if ( buildVarCfg != null && buildVarCfg.listBuildVarID.Count > 0 ) {
			structTemp.varID = CydaFen.BuildVarID.Original;
		} else {
			structTemp.varID = CydaFen.BuildVarID.None;
		}

		Crl<BuildView>.Ins.SetInspectorPanelInBuildMode ( structTemp.varID );
	}

	/// <summary>
	/// Clears the previous highlight before highlighting the footprint for the template's
	/// orientation.
	/// </summary>
	private void ShowGreenCell ( StructureTemplate temp ) {
		LandCrl.Ins.HideGreenCell ();
		Vector2Int size = GetSize ( temp.objID , temp.orientation );
		LandCrl.Ins.ShowGreenCell ( GetCells ( size , temp.cornerCell ) );
	}

	/// <summary>
	/// Opens the top view with no mode active, so the next tap selects a structure to edit.
	/// </summary>
	public void OnPressModify () {

		
		isInBuildMode = isInEditMode = false;
		Crl<BuildView>.Ins.ShowModifyMode ();


		Vector3 pos = LandCrl.Ins.mainCharTF.position;
		Vector2Int mainCharCell = GetCellCoord ( pos );
		// mainCharCell - (1,1) is the corner, which centres the block on the player. For example,
		// a player at (4,-2) gives cells x 3..5 and y -3..-1. Cells off the land are then dropped.
		listPlayerCells = GetCells ( new Vector2Int ( 3 , 3 ) , mainCharCell - Vector2Int.one );
		ClampCells ( listPlayerCells , CydaFen.Const.HOMELAND_SIZE , CydaFen.Const.HOMELAND_SIZE );
		LandCrl.Ins.AddOccupiedCells ( listPlayerCells );
		LandCrl.Ins.ShowOccupiedCells ();
		ShowGridPlane ( true );
		Crl<BuildView>.Ins.gameObject.SetActive ( true );
		topViewCam.gameObject.SetActive ( true );

		Crl<BuildView>.Ins.worldDrag.MoveToCamTarget ( LandCrl.Ins.mainCharTF , 1f );
	}

	/// <summary>
	/// Opens the top view like OnPressModify and creates a template for objID.
	/// </summary>
	public void OnPressBuild ( CydaFen.ObjID objID ) {

		Vector3 pos = LandCrl.Ins.mainCharTF.position;
		Vector2Int mainCharCell = GetCellCoord ( pos );
		listPlayerCells = GetCells ( new Vector2Int ( 3 , 3 ) , mainCharCell - Vector2Int.one );
		ClampCells ( listPlayerCells , CydaFen.Const.HOMELAND_SIZE , CydaFen.Const.HOMELAND_SIZE );
		LandCrl.Ins.AddOccupiedCells ( listPlayerCells );
		LandCrl.Ins.ShowOccupiedCells ();
		ShowGridPlane ();
		Crl<BuildView>.Ins.gameObject.SetActive ( true );
		topViewCam.gameObject.SetActive ( true );

		structTemp = new StructureTemplate ();

		CreateNewStrucTemplate ( structTemp , objID );

		// The template starts on the player's cell, which is marked occupied, so a corner search
		// starting from here moves the piece off the player.
		structTemp.cornerCell = mainCharCell;

		Crl<BuildView>.Ins.OnPressStructure ( objID );
	}

	/// <summary>
	/// Destroys any previous instance but keeps its rotation and position, then instantiates the
	/// prefab for objID and the variant. The same template object is filled in and returned, so
	/// callers may ignore the return value.
	/// </summary>
	private StructureTemplate CreateNewStrucTemplate ( StructureTemplate structTemp , CydaFen.ObjID objID , CydaFen.BuildVarID buildVarID = CydaFen.BuildVarID.None ) {

		Quaternion rot = Quaternion.Euler ( Vector3.zero );
		Vector3 pos = Vector3.zero;
		if ( structTemp.gameobj != null ) {
			rot = structTemp.gameobj.transform.rotation;
			pos = structTemp.gameobj.transform.position;
			Destroy ( structTemp.gameobj );
		}


		structTemp.objID = objID;
		structTemp.varID = buildVarID;
		structTemp.gameobj = Instantiate ( ResLoader.Ins.Load<UnityEngine.Object> ( Mapping.Ins.GetPrefabResPathFor ( objID , CydaFen.ObjPath.Structure , buildVarID ) ) ) as GameObject;
		structTemp.gameobj.transform.rotation = rot;
		structTemp.gameobj.transform.position = pos;
		// The whole hierarchy moves to Ignore Raycast, so the template is not picked by taps.
		Utils.SetLayerIncludingChild ( structTemp.gameobj , LayerMask.NameToLayer ( CydaFen.Const.LAYERNAME_IGNORE_RAYCAST ) );

		return structTemp;
	}

	/// <summary>
	/// Builds an edit template from a placed structure's save: orientation from saved Y rotation
	/// (180 Left, 90 Down, 0 Right, -90 or 270 Up), corner from saved position. Any other angle
	/// leaves the orientation unchanged.
	/// </summary>
	private StructureTemplate CreateNewStrucTemplate ( StructureTemplate strTmp , BaseSave bs , GameObject go ) {
		Vector3 rot = SavePropUtil.Ins.GetRotation ( bs );

		if ( IsRotationLeft ( rot.y ) ) {
			strTmp.orientation = CydaFen.Orientation.Left;
		} else if ( IsRotationBot ( rot.y ) ) {
			strTmp.orientation = CydaFen.Orientation.Down;
		} else if ( IsRotationRight ( rot.y ) ) {
			strTmp.orientation = CydaFen.Orientation.Right;
		} else if ( IsRotationTop ( rot.y ) ) {
			strTmp.orientation = CydaFen.Orientation.Up;
		}

		Vector3 pos = SavePropUtil.Ins.GetPosition ( bs );
		Vector2Int size = GameUtil.Ins.GetCfg<GeometryCfg> ( bs ).GetSize ();
		// The corner comes from LandCellCrl using the size for the orientation found above.
		Vector2Int cornerCell = LandCellCrl.Ins.GetCornerCell ( pos , GetSize(bs.objID,strTmp.orientation) );

		strTmp.objID = bs.objID;
		strTmp.cornerCell = cornerCell;
		strTmp.varID = SavePropUtil.Ins.GetVarID ( bs );
		strTmp.gameobj = go;
		Utils.SetLayerIncludingChild ( strTmp.gameobj , LayerMask.NameToLayer ( CydaFen.Const.LAYERNAME_IGNORE_RAYCAST ) );
		return strTmp;
	}

	/// <summary>
	/// Applies the shader to every renderer in the hierarchy, and the tint where the material has
	/// _Color. Particle renderers are skipped so they keep their own shaders. Renderer.material
	/// gives each renderer its own material instance.
	/// </summary>
	private void SetGameObjectWithShader ( GameObject go , Shader shaderToSet , Color color ) {
		Renderer[] allRenders = go.GetComponentsInChildren<Renderer> ();
		foreach ( Renderer renderer in allRenders ) {
			ParticleSystem ps = renderer.GetComponent<ParticleSystem> ();
			if ( ps != null ) {
				continue;
			}
			renderer.material.shader = shaderToSet;
			if ( renderer.material.HasProperty ( "_Color" ) ) {
				renderer.material.SetColor ( "_Color" , color );
			}
		}
	}

	/// <summary>
	/// Turns the active template one step through the Orientation enum. Fences skip orientations
	/// that face a neighbouring fence. Unlike OnTap, the piece always turns and moves; whether it
	/// fits only decides the tint and whether confirm is enabled.
	/// </summary>
	public void OnTapRotate () {
		if ( !isInBuildMode && !isInEditMode ) {
			return;
		}

		StructureTemplate currentStructTemp = structTemp;
		if ( isInEditMode ) {
			currentStructTemp = editStruct;
		}

		TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg> ( currentStructTemp.objID );


		if ( tagCfg != null && tagCfg.IsTag ( CydaFen.ObjTag.Fence ) ) {
			currentStructTemp.orientation = RotateOrientation ( currentStructTemp.orientation );
			int availableOri = FindFenceAvailableRotation ( currentStructTemp.cornerCell , currentStructTemp.orientation );
			if ( availableOri == -1 ) {
				return;
			} else {
				currentStructTemp.orientation = ( CydaFen.Orientation ) availableOri;
			}

		} else {
			currentStructTemp.orientation = RotateOrientation ( currentStructTemp.orientation );
		} 

		Vector2Int size = GetSize(currentStructTemp.objID , currentStructTemp.orientation);
		float deg = Config.GetRotationDegree ( currentStructTemp.orientation );

		currentStructTemp.gameobj.transform.rotation = Quaternion.Euler ( 0 , deg , 0 );
		currentStructTemp.gameobj.transform.position = GetCenterPos3D ( currentStructTemp.cornerCell , size );

		ShowGreenCell ( currentStructTemp );

		CydaFen.Orientation modifiedOri = currentStructTemp.orientation;
		bool fits = GetRotationThatFixAtCorner ( currentStructTemp.objID , currentStructTemp.cornerCell , currentStructTemp.orientation , out modifiedOri );
		// A fit that needs the other axis counts as unavailable, because the piece keeps the
		// orientation just chosen.
		if ( modifiedOri != currentStructTemp.orientation || !fits ) {
			Crl<BuildView>.Ins.buildInspectorPanel.SetConfirmAvailable ( false );
			SetGameObjectWithShader ( currentStructTemp.gameobj , shaderSemiTrans , buildNotAvailableColor );
		} else {
			Crl<BuildView>.Ins.buildInspectorPanel.SetConfirmAvailable ( true );
			SetGameObjectWithShader ( currentStructTemp.gameobj , shaderSemiTrans , buildAvailableColor );
		}
	}

	// Return the closest orientation
	private int FindFenceAvailableRotation ( Vector2Int cornerCell , CydaFen.Orientation beginOri ) {
		// Tries each enum value once, starting at beginOri and stepping with RotateOrientation. It
		// returns the first suitable one as an int, or -1 if none passes.
		bool foundAvailableOri = false;
		CydaFen.Orientation resultOri = beginOri;
		int oriCount = Enum.GetValues ( typeof ( CydaFen.Orientation ) ).Length;
		for ( int i = 0 ; i < oriCount ; i++ ) {
			// check ori is appropraite with tags around cornerCell
			if ( IsOrientationSuitableForFence ( resultOri , cornerCell ) ) {
				foundAvailableOri = true;
				break;
			}

			resultOri = RotateOrientation ( resultOri );
		}

		if ( foundAvailableOri ) {
			return ( int ) resultOri;
		}
		return -1;
	}

	private CydaFen.Orientation RotateOrientation ( CydaFen.Orientation orientation ) {
		// Passes the next index and the enum count to Utils.GetWrapIndex. This relies on the enum
		// values being 0 to count-1.
		int orientCount = Enum.GetValues ( typeof ( CydaFen.Orientation ) ).Length;
		int nextOri = ( int ) orientation;
		nextOri++;
		return ( CydaFen.Orientation ) Utils.GetWrapIndex ( nextOri , orientCount );
	}



	/// <summary>
	/// A fence facing a direction is rejected when the neighbouring cell that way holds a fence
	/// whose saved rotation faces back toward this cell. For example, Up is rejected when the fence
	/// above is at 90. If there is no neighbour cell (nullVec2) or no fence there, the orientation
	/// is suitable.
	/// </summary>
	private bool IsOrientationSuitableForFence ( CydaFen.Orientation curOrientation , Vector2Int cornerCell ) {

		int w = ( int ) LandView.Ins.landX;
		int h = ( int ) LandView.Ins.landZ;
		if ( curOrientation == CydaFen.Orientation.Up ) {
			Vector2Int topCell = LandCellCrl.Ins.GetTopCell ( cornerCell , w , h );

			if ( topCell != CydaFen.Const.nullVec2 ) {
				BaseSave bs = GetFenceAt ( topCell );
				if ( bs != null ) {
					Vector3 rot = SavePropUtil.Ins.GetRotation ( bs );
					if ( IsRotationBot ( rot.y ) ) {
						return false;
					}
				}
			}

		} else if ( curOrientation == CydaFen.Orientation.Down ) {
			Vector2Int botCell = LandCellCrl.Ins.GetBotCell ( cornerCell , w , h );

			if ( botCell != CydaFen.Const.nullVec2 ) {
				BaseSave bs = GetFenceAt ( botCell );
				if ( bs != null ) {
					Vector3 rot = SavePropUtil.Ins.GetRotation ( bs );
					if ( IsRotationTop ( rot.y ) ) {
						return false;
					}
				}
			}


		} else if ( curOrientation == CydaFen.Orientation.Left ) {
			Vector2Int leftCell = LandCellCrl.Ins.GetLeftCell ( cornerCell , w , h );

			if ( leftCell != CydaFen.Const.nullVec2 ) {
				BaseSave bs = GetFenceAt ( leftCell );
				if ( bs != null ) {
					Vector3 rot = SavePropUtil.Ins.GetRotation ( bs );
					if ( IsRotationRight ( rot.y ) ) {
						return false;
					}
				}
			}

		} else if ( curOrientation == CydaFen.Orientation.Right ) {
			Vector2Int rightCell = LandCellCrl.Ins.GetRightCell ( cornerCell , w , h );

			if ( rightCell != CydaFen.Const.nullVec2 ) {
				BaseSave bs = GetFenceAt ( rightCell );
				if ( bs != null ) {
					Vector3 rot = SavePropUtil.Ins.GetRotation ( bs );
					if ( IsRotationLeft ( rot.y ) ) {
						return false;
					}
				}
			}
		}
		return true;
	}


	/// <summary>
	/// Scans every save on the home map, keeps the fence-tagged ones, and returns the first whose
	/// saved position falls in cell, or null. The scan runs on every call.
	/// </summary>
	private BaseSave GetFenceAt ( Vector2Int cell ) {
		var listBS = PlayerSave.Ins.GetMapSave ( CydaFen.ObjID.PlayerHome ).listBaseSave;
		// find fence obj
		var listFence = listBS.FindAll ( item => {
			TagCfg cfg = GameUtil.Ins.GetCfg<TagCfg> ( item );
			if ( cfg != null && cfg.IsTag ( CydaFen.ObjTag.Fence ) ) {
				return true;
			} else {
				return false;
			}
		} );

		foreach ( var structure in listFence ) {
			Vector3 pos = SavePropUtil.Ins.GetPosition ( structure );
			Vector2Int structCell = LandCellCrl.Ins.GetCell ( pos );
			if ( structCell == cell ) {
				return structure;
			}
		}

		return null;
	}

	/// <summary>
	/// These helpers compare floats exactly, so only exact angles match; for example, 89.9 matches
	/// none of them.
	/// </summary>
	private bool IsRotationTop ( float rot ) {
		return ( rot == -90 || rot == 270 );
	}

	private bool IsRotationBot ( float rot ) {
		return ( rot == 90 );
	}

	private bool IsRotationRight ( float rot ) {
		return ( rot == 0 );
	}

	private bool IsRotationLeft ( float rot ) {
		return ( rot == 180 );
	}

	private bool Left ( float rot ) {
		return rot == 180;
	}

	/// <summary>
	/// In build mode this discards the template at once. Otherwise it asks for confirmation and
	/// then deletes the structure being edited; editStruct and editGameObj must come from an
	/// earlier edit tap.
	/// </summary>
	public void OnTapDelete () {
		if ( isInBuildMode ) {
			isInBuildMode = false;
			DestroyStructureTemplate ( structTemp );
			Crl<BuildView>.Ins.ShowBuildPanel ( false );
			LandCrl.Ins.HideGreenCell ();
		} else {
			DialogConfirm dConfirm = DialogController.Ins.CreateConfirm ();
			dConfirm.SetText ( Language.Ins.Get ( "Are you sure want to remove this structure ?" ) );
			DialogController.Ins.Show ( dConfirm.transform );
			// The Yes action deletes the structure, clears its cells and highlight, and leaves
			// both modes. Both actions hide the dialog.
			dConfirm.AddYesAction ( delegate () {
				DeleteStructure ( editGameObj );
				Crl<BuildView>.Ins.ShowBuildPanel ( false );

				LandCrl.Ins.RemoveOccupiedCell ( LandCellCrl.Ins.GetCells ( GetSize ( editStruct.objID , editStruct.orientation ) , editStruct.cornerCell ) );

				LandCrl.Ins.ShowOccupiedCells ();
				LandCrl.Ins.HideGreenCell ();
				isInEditMode = false;
				isInBuildMode = false;
				DialogController.Ins.Hide ( dConfirm.transform );
			} , false );

			dConfirm.AddNoAction ( delegate () {
				DialogController.Ins.Hide ( dConfirm.transform );
			} , false );
		}
	}

	/// <summary>
	/// Mirrors the template by negating its local z scale; a second flip restores it. The scale is
	/// passed to AddStructure on confirm, so the flip is kept.
	/// </summary>
	public void OnTapFlip () {
		if ( !isInBuildMode ) {
			return;
		}

		Vector3 scale = structTemp.gameobj.transform.localScale;
		scale.z *= -1;
		structTemp.gameobj.transform.localScale = scale;
	}

	/// <summary>
	/// bs is read while the object is still in LandView's list. It is then used for LandCrl.Delete
	/// and the deletion event, before the object is destroyed.
	/// </summary>
	private void DeleteStructure ( GameObject gameObj ) {
		var bs = LandView.Ins.GetBaseSaveOnLand ( gameObj );
		LandView.Ins.RemoveGOFromList ( gameObj );
		LandCrl.Ins.Delete ( bs );
		Evt.Ins.Fire ( CydaFen.GameEvent.OnStructureDeleted.ToString () , bs );
		Destroy ( gameObj );
	}

	private void DestroyStructureTemplate ( StructureTemplate template ) {
		Destroy ( template.gameobj );
	}

	/// <summary>
	/// Steps dst times along dir: (1,2), 3, (0,-1) gives (1,-1).
	/// </summary>
	public Vector2Int FindCell ( Vector2Int beginCell , int dst , Vector2Int dir ) {
		Vector2Int cell = beginCell + dir * dst;
		return cell;
	}

	/// <summary>
	/// Edit mode: writes the new position and rotation into the save, marks the new cells occupied,
	/// restores layers and fires the relocated event. Build mode: checks the limit and materials,
	/// places the piece, and moves the template to a suggested next cell.
	/// </summary>
	public void OnTapConfirm () {
		if ( isInEditMode ) {
			SetGameObjectWithShader ( editStruct.gameobj , shaderDiffuse , Color.white );
			var bs = LandView.Ins.GetBaseSaveOnLand ( editStruct.gameobj );
			SavePropUtil.Ins.SetPosition ( bs , editStruct.gameobj.transform.position );
			SavePropUtil.Ins.SetRotation ( bs , editStruct.gameobj.transform.eulerAngles );
			LandCrl.Ins.AddOccupiedCells ( LandCellCrl.Ins.GetCells ( GetSize ( editStruct.objID , editStruct.orientation ) , editStruct.cornerCell ) );
			LandCrl.Ins.ShowOccupiedCells ();
			LandCrl.Ins.HideGreenCell ();

			Utils.LoadGameObjLayer ( editStruct.prevGOLayerInfo );

			Crl<BuildView>.Ins.ShowBuildPanel ( false );
			isInBuildMode = false;
			isInEditMode = false;
			Evt.Ins.Fire ( CydaFen.GameEvent.OnStructureRelocated.ToString () , bs );
			return;
		}

		CydaFen.ObjTag objTag;
		// If the limit is tied to a tag, every saved object with that tag counts; otherwise only
		// objects of the same objID count. For example, with limit 3 and two matching objects, the
		// count is 2 and building is allowed.
		int buildLimit = GameUtil.Ins.GetBuildLimit ( structTemp.objID , out objTag );
		int buildCount = 0;
		MapSave ms = PlayerSave.Ins.GetMapSave ( CydaFen.ObjID.PlayerHome );
		List<BaseSave> listStruct = ms.listBaseSave;
		foreach ( BaseSave bs in listStruct ) {
			if ( objTag != CydaFen.ObjTag.None ) {
				var tagCfg = GameUtil.Ins.GetCfg<TagCfg> ( bs );
				if ( tagCfg != null && tagCfg.IsTag ( objTag ) ) {
					buildCount++;
				}
			} else if ( bs.objID == structTemp.objID ) {
				buildCount++;
			}
		}
		if ( buildCount >= buildLimit ) {
			Crl<Notice>.Ins.ShowNotice ( Language.Ins.Get ( "Buil limit have been reached" ) , false );
			return;
		}

		DetailInfoCfg cfg = Config.Get<DetailInfoCfg> ( structTemp.objID );
		ResourcePack[] buildMaterials = cfg.listBuildMaterials.ToArray ();
		// With the cost cheat on, the material check and the deduction are both skipped.
		if ( InventoryCrl.Ins.IsSufficient ( buildMaterials ) || Cheater.isCheatCostOn ) {

			if ( !Cheater.isCheatCostOn ) {
				InventoryCrl.Ins.Minus ( buildMaterials );
			}

			SetGameObjectWithShader ( structTemp.gameobj , shaderDiffuse , Color.white );
			// The placed piece takes the template's transform, scale and variant. structTemp keeps
			// its instance, which is reused below as the next suggestion.
			LandCrl.Ins.AddStructure ( structTemp.objID , structTemp.orientation , structTemp.cornerCell , structTemp.gameobj.transform.rotation , structTemp.gameobj.transform.localScale , structTemp.varID );
			LandCrl.Ins.ShowOccupiedCells ();
			Vector2Int cornerOffset = CydaFen.Const.nullVec2;
			// The offset from the previous placed corner decides where the next suggestion goes.
			// The first placement has no previous corner, so cornerOffset stays nullVec2 and goes
			// through the axis-aligned branch.
			if ( prevBuildCorner == CydaFen.Const.nullVec2 ) {
				prevBuildCorner = structTemp.cornerCell;
			} else {
				cornerOffset = structTemp.cornerCell - prevBuildCorner;
				prevBuildCorner = structTemp.cornerCell;
			}

			Vector2Int cornerCell = CydaFen.Const.nullVec2;
			CydaFen.Orientation modify = structTemp.orientation;
			// An axis-aligned step continues in that direction. For example, previous (0,0) and
			// now (2,0) gives direction (1,0). A diagonal step only gets a cross-cell suggestion
			// for continuous-build objects; otherwise cornerCell stays nullVec2.
			if ( cornerOffset.x == 0 || cornerOffset.y == 0 ) {
				cornerCell = FindNextBuildCell ( structTemp.cornerCell , cornerOffset , structTemp.objID , structTemp.orientation );
			} else {
				var buildVarCfg = GameUtil.Ins.GetCfg<BuildVariationCfg> ( structTemp.objID );
				if ( buildVarCfg != null && buildVarCfg.IsContinuousBuild() ) {
					cornerCell = FindCrossBuildCell ( structTemp , out modify );
				}
			}

			// Fallback: a ring search around the piece just placed.
			if ( cornerCell == CydaFen.Const.nullVec2 || IsCellOutOfBound ( cornerCell , CydaFen.Const.HOMELAND_SIZE , CydaFen.Const.HOMELAND_SIZE ) ) {
				cornerCell = FindNextBuildCell ( structTemp.cornerCell , structTemp.objID , structTemp.orientation , out modify );
			}

			if ( cornerCell == CydaFen.Const.nullVec2 ) {
				LandCrl.Ins.HideGreenCell ();
				Crl<Notice>.Ins.ShowNotice ( "Not enough space to build" , false );
				OnTapDelete ();
				return;
			}


			structTemp.cornerCell = cornerCell;
			structTemp.orientation = modify;

			// The tint shows whether another copy can still be paid for.
			if ( InventoryCrl.Ins.IsSufficient ( buildMaterials ) ) {
				SetGameObjectWithShader ( structTemp.gameobj , shaderSemiTrans , buildAvailableColor );
			} else {
				SetGameObjectWithShader ( structTemp.gameobj , shaderSemiTrans , buildNotAvailableColor );
			}

			// Moves the template to the suggested cell and focuses the camera on it.
			OnTap ( cornerCell );
		} else {
			Crl<Notice>.Ins.ShowNotice ( Language.Ins.Get ( CydaFen.Const.CSTR_INSUF_RESOURCES ) , false );
		}
	}

	/// <summary>
	/// Closes the top view: hides the grid and UI, frees the player cells and destroys the build
	/// template. An edited structure is returned to its saved state.
	/// </summary>
	public void End () {

		ShowGridPlane ( false );

		Crl<BuildView>.Ins.gameObject.SetActive ( false );
		topViewCam.gameObject.SetActive ( false );

		// listPlayerCells is set by OnPressModify or OnPressBuild, so End must come after one of
		// them.
		LandCrl.Ins.RemoveOccupiedCell ( listPlayerCells );
		LandCrl.Ins.HideAllCells ();
		listPlayerCells.Clear ();

		if ( structTemp != null && structTemp.gameobj != null ) {
			Destroy ( structTemp.gameobj );
		}

		if ( isInEditMode ) {
			SetGameObjectWithShader ( editStruct.gameobj , shaderDiffuse , Color.white );
			Utils.LoadGameObjLayer ( editStruct.prevGOLayerInfo );
			// The structure goes back to its saved spot and takes its cells again; the cells this
			// shows are hidden, as the view is closed.
			CancelEditMode ();
			LandCrl.Ins.HideAllCells ();
		}
	}

	private void ShowGridPlane ( bool show = true ) {
		gridPlane.gameObject.SetActive ( show );
	}

	/// <summary>
	/// Walks from fromCell along one axis in steps equal to the footprint length on that axis, so
	/// pieces tile edge to edge. For example, size (3,1), from (0,0), direction (5,0) becomes (1,0)
	/// and tries (3,0), (6,0) and onward. It stops at the land edge, at 1000 steps, or at the first
	/// cell that fits without changing orientation.
	/// </summary>
	private Vector2Int FindNextBuildCell ( Vector2Int fromCell , Vector2Int buildDir , CydaFen.ObjID objID , CydaFen.Orientation curOri ) {

		// Diagonal directions are rejected with nullVec2.
		if ( buildDir.x != 0 && buildDir.y != 0 ) {
			Debug.LogError ( "really ?" );
			return CydaFen.Const.nullVec2;
		}

		if ( buildDir.x != 0 ) {
			buildDir.x /= Mathf.Abs ( buildDir.x );
		}

		if ( buildDir.y != 0 ) {
			buildDir.y /= Mathf.Abs ( buildDir.y );
		}



		Vector2Int size = GetSize ( objID , curOri );
		Vector2Int cell = fromCell;

		// The step length is the footprint width for x moves and its depth for y moves.
		int jumpSize = ( buildDir.x != 0 ) ? size.x : size.y;

		int inf = 0;
		CydaFen.Orientation refOri;
		while ( true ) {
			inf++;
			if ( inf >= 1000 ) {
                MDebug.Ins.Log ("inf loop - FindNextBuildCell");
                MDebug.Ins.Log ("buildDir : " + buildDir);
                MDebug.Ins.Log ("jumpSize : " + jumpSize);
				return CydaFen.Const.nullVec2;
			}
			cell += buildDir * jumpSize;
			if ( IsCellOutOfBound ( cell , CydaFen.Const.HOMELAND_SIZE , CydaFen.Const.HOMELAND_SIZE ) ) {
				return CydaFen.Const.nullVec2;
			}
			// Only the corner cell is tested for occupancy here. GetRotationThatFixAtCorner then
			// validates the whole footprint; a cell that fits only with a swapped orientation is
			// passed over, as the piece keeps curOri.
			if ( !IsCellOccupied ( cell ) && GetRotationThatFixAtCorner ( objID , cell , curOri , out refOri ) && refOri == curOri ) {
				return cell;
			}
		}

	}

	/// <summary>
	/// Ring search from distance 1 outward to HOMELAND_SIZE. It returns the first cell, in
	/// FindAdjacentCell order, whose footprint fits, possibly on the other axis. On failure modOri
	/// is set to Right only because an out value is required.
	/// </summary>
	private Vector2Int FindNextBuildCell ( Vector2Int fromCell , CydaFen.ObjID objToBuild , CydaFen.Orientation startOri , out CydaFen.Orientation modOri ) {
		int inf = 1;
		int distance = 1;
		while ( true ) {
			inf++;
			if ( inf == 1000 ) {
				Debug.LogError ( "inf loop" );
				modOri = CydaFen.Orientation.Right;
				return CydaFen.Const.nullVec2;
			}
			var cells = FindAdjacentCell ( distance , fromCell );
			foreach ( Vector2Int cell in cells ) {
				if ( !IsCellValid ( cell ) ) {
					continue;
				}
				if ( GetRotationThatFixAtCorner ( objToBuild , cell , startOri , out modOri ) ) {
					return cell;
				}
			}

			if ( distance >= CydaFen.Const.HOMELAND_SIZE ) {
				break;
			}
			distance++;
		}

		modOri = CydaFen.Orientation.Right;
		return CydaFen.Const.nullVec2;
	}

	/// <summary>
	/// Tries the four corners one footprint away, in GetCrossCell order, and takes the first that
	/// fits with the previous piece's orientation or its other axis.
	/// </summary>
	private Vector2Int FindCrossBuildCell ( StructureTemplate prevStruct , out CydaFen.Orientation modOri ) {
		Vector2Int size = GetSize ( prevStruct.objID , prevStruct.orientation );
		var cells = GetCrossCell ( size , prevStruct.cornerCell , prevStruct.orientation );

		foreach ( Vector2Int cell in cells ) {
			if ( !IsCellValid ( cell ) ) {
				continue;
			}
			if ( GetRotationThatFixAtCorner ( prevStruct.objID , cell , prevStruct.orientation , out modOri ) ) {
				return cell;
			}
		}
		modOri = CydaFen.Orientation.Right;
		return CydaFen.Const.nullVec2;
	}

	/// <summary>
	/// Example: size (2,1) at (0,0) gives up (0,1), down (0,-1), right (2,0) and left (-2,0).
	/// Left/Right pieces list the up and down cells first; Up/Down pieces list left and right
	/// first.
	/// </summary>
	public List<Vector2Int> GetCrossCell ( Vector2Int size , Vector2Int cornerCell , CydaFen.Orientation ori ) {
		List<Vector2Int> listCrossCell = new List<Vector2Int> ();

		int cX = cornerCell.x;
		int cY = cornerCell.y;

		Vector2Int upCell = new Vector2Int ( cornerCell.x , cornerCell.y + size.y );
		Vector2Int downCell = new Vector2Int ( cornerCell.x , cornerCell.y - size.y );
		Vector2Int rightCell = new Vector2Int ( cornerCell.x + size.x , cornerCell.y );
		Vector2Int leftCell = new Vector2Int ( cornerCell.x - size.x , cornerCell.y );

		if ( ori == CydaFen.Orientation.Right || ori == CydaFen.Orientation.Left ) {
			listCrossCell.Add ( upCell );
			listCrossCell.Add ( downCell );
			listCrossCell.Add ( rightCell );
			listCrossCell.Add ( leftCell );
		} else {
			listCrossCell.Add ( rightCell );
			listCrossCell.Add ( leftCell );
			listCrossCell.Add ( upCell );
			listCrossCell.Add ( downCell );
		}

		return listCrossCell;
	}

	/// <summary>
	/// An empty list counts as valid.
	/// </summary>
	public bool IsAllCellValid ( List<Vector2Int> cells ) {
		foreach ( Vector2Int cell in cells ) {
			if ( !IsCellValid ( cell ) ) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Tests the footprint at curOri. If any cell is invalid, it switches once to the other axis
	/// and tests again; modOri is the last orientation tried, even on failure. For example, with
	/// cellW 1, cellH 3, a land size of 10 and corner (4,0): Right needs x 4..6, and 6 is off the
	/// land. Up then needs (4,0..2), which fits if free, so the result is true with modOri Up.
	/// </summary>
	public bool GetRotationThatFixAtCorner ( CydaFen.ObjID objID , Vector2Int cornerCell , CydaFen.Orientation curOri , out CydaFen.Orientation modOri ) {

		Vector2Int size = GetSize ( objID , curOri );
		var cells = GetCells ( size , cornerCell );
		if ( ! ( IsAllCellValid ( cells ) ) ) {
			curOri = GetOppositeOrientation ( curOri );
		}

		size = GetSize ( objID , curOri );
		cells = GetCells ( size , cornerCell );
		modOri = curOri;
		if ( IsAllCellValid ( cells ) ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Linear scan of LandCrl's occupied cells, which include the player block and placed
	/// structures.
	/// </summary>
	private bool IsCellOccupied ( Vector2Int cell ) {
		List<Vector2Int> listOccupiedCell = LandCrl.Ins.GetListOccupiedCells ();
		foreach ( Vector2Int occCell in listOccupiedCell ) {
			if ( occCell.x == cell.x && occCell.y == cell.y ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only exact angles map to an orientation; anything else gives Right.
	/// </summary>
	public CydaFen.Orientation GetOrientation ( float rotationY ) {
		if ( rotationY == 0 ) {
			return CydaFen.Orientation.Right;
		} else if ( rotationY == 90 ) {
			return CydaFen.Orientation.Up;
		} else if ( rotationY == 180 ) {
			return CydaFen.Orientation.Left;
		} else if ( rotationY == 270 ) {
			return CydaFen.Orientation.Down;
		}
		return CydaFen.Orientation.Right;
	}

	/// <summary>
	/// Shifts the corner cell's centre by half the extra size. For example, size (3,1) at corner
	/// (0,0) gives (1.5, 0, 0.5).
	/// </summary>
	public Vector3 GetCenterPos3D ( Vector2Int cornerCell , Vector2Int size ) {
		float modX = ( size.x * 0.5f ) - 0.5f;
		float modZ = ( size.y * 0.5f ) - 0.5f;
		return Get3DPosition ( cornerCell ) + new Vector3 ( modX , 0 , modZ );
	}

	/// <summary>
	/// Reverses the centre calculation: (3, 0, 3.5) with size (2,1) gives (2,3). The int cast
	/// truncates toward zero.
	/// </summary>
	public Vector2Int GetCornerCell ( Vector3 pos3D , Vector2Int size ) {
		return new Vector2Int ( ( int ) ( pos3D.x - size.x * 0.5f ) , ( int ) ( pos3D.z - size.y * 0.5f ) );
	}

	/// <summary>
	/// Cells are one unit wide; this returns the cell's centre at ground height.
	/// </summary>
	public Vector3 Get3DPosition ( Vector2Int cell ) {
		return new Vector3 ( cell.x + 0.5f , 0 , cell.y + 0.5f );
	}

	public Vector2Int GetCellCoord ( Vector3 coord3D ) {
		// Negative values are shifted down one before truncation, so -0.3 maps to cell -1 rather
		// than 0.
		int convertX = ( coord3D.x >= 0 ) ? ( int ) coord3D.x : ( int ) ( coord3D.x - 1 );
		int convertZ = ( coord3D.z >= 0 ) ? ( int ) coord3D.z : ( int ) ( coord3D.z - 1 );
		Vector2Int cellCoord = new Vector2Int ( convertX , convertZ );
		return cellCoord;
	}

	/// <summary>
	/// Returns the square ring at distance dst, 8*dst cells, each once, going clockwise from the
	/// top-left. For dst 1 around (0,0): (-1,1), (0,1), (1,1), (1,0), (1,-1), (0,-1), (-1,-1),
	/// (-1,0). A dst below 1 logs an error and returns null.
	/// </summary>
	public List<Vector2Int> FindAdjacentCell ( int dst , Vector2Int cell ) {
		if ( dst < 1 ) {
			Debug.LogError ( "really ?" );
			return null;
		}

		Vector2Int upLeft = cell + Vector2Int.up * dst + Vector2Int.left * dst;
		Vector2Int upRight = cell + Vector2Int.up * dst + Vector2Int.right * dst;
		Vector2Int downLeft = cell + Vector2Int.down * dst + Vector2Int.left * dst;
		Vector2Int downRight = cell + Vector2Int.down * dst + Vector2Int.right * dst;

		List<Vector2Int> listAdjacentCell = new List<Vector2Int> ();

		for ( int i = upLeft.x ; i < upRight.x ; i++ ) {
			listAdjacentCell.Add ( new Vector2Int ( i , upLeft.y ) );
		}

		for ( int i = upRight.y ; i > downRight.y ; i-- ) {
			listAdjacentCell.Add ( new Vector2Int ( upRight.x , i ) );
		}

		for ( int i = downRight.x ; i > downLeft.x ; i-- ) {
			listAdjacentCell.Add ( new Vector2Int ( i , downRight.y ) );
		}

		for ( int i = downLeft.y ; i < upLeft.y ; i++ ) {
			listAdjacentCell.Add ( new Vector2Int ( downLeft.x , i ) );
		}

		return listAdjacentCell;
	}

	/// <summary>
	/// Returns a value on the other axis (Up for horizontal, Left for vertical), not the reverse
	/// direction, since the footprint only depends on the axis.
	/// </summary>
	public CydaFen.Orientation GetOppositeOrientation ( CydaFen.Orientation ori ) {
		if ( ori == CydaFen.Orientation.Left || ori == CydaFen.Orientation.Right ) {
			return CydaFen.Orientation.Up;
		} else {
			return CydaFen.Orientation.Left;
		}
	}

	/// <summary>
	/// A cell is valid when it is on the land and not occupied.
	/// </summary>
	public bool IsCellValid ( Vector2Int cell ) {
		if ( LandCrl.Ins.IsCellOutOfBound ( cell , CydaFen.Const.HOMELAND_SIZE , CydaFen.Const.HOMELAND_SIZE ) ) {
			return false;
		}
		if ( IsCellOccupied ( cell ) ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Size is Left-Right=x and Up-Down=z
	/// </summary>
	public Vector2Int GetSize ( CydaFen.ObjID objID , CydaFen.Orientation orientation ) {
		// Up and Down give (cellW, cellH); Left and Right swap them. For example, cellW 1 and
		// cellH 3 give (1,3) for Up and (3,1) for Right.
		GeometryCfg cfg = GameUtil.Ins.GetCfg<GeometryCfg> ( objID );
		if ( orientation == CydaFen.Orientation.Up || orientation == CydaFen.Orientation.Down ) {
			return new Vector2Int ( cfg.cellW , cfg.cellH );
		} else {
			return new Vector2Int ( cfg.cellH , cfg.cellW );
		}
	}

	/// <summary>
	/// Lists size.x * size.y cells column by column from the corner. A zero size gives an empty
	/// list.
	/// </summary>
	public List<Vector2Int> GetCells ( Vector2Int size , Vector2Int corner ) {
		List<Vector2Int> listCells = new List<Vector2Int> ();

		for ( int i = corner.x ; i < corner.x + size.x ; i++ ) {
			for ( int j = corner.y ; j < corner.y + size.y ; j++ ) {
				Vector2Int posInList = new Vector2Int ( i , j );
				listCells.Add ( posInList );
			}
		}

		return listCells;
	}

	public bool IsCellOutOfBound ( Vector2Int cell , int landX , int landZ ) {
		// The land is centred on the origin and half-open: a size of 10 allows -5 to 4. An odd
		// size of 9 truncates half to 4 and allows -4 to 3.
		int halfX = ( int ) ( landX * 0.5f );
		int halfZ = ( int ) ( landZ * 0.5f );
		if ( cell.x < -( halfX ) || cell.x >= halfX || cell.y < -( halfZ ) || cell.y >= halfZ ) {
			return true;
		}
		return false;
	}

	public void ClampCells ( List<Vector2Int> cells , int w , int h ) {
		// Iterates backward so RemoveAt does not shift cells that are still to be checked.
		for ( int i = cells.Count - 1 ; i >= 0 ; i-- ) {
			if ( IsCellOutOfBound ( cells[i] , w , h ) ) {
				cells.RemoveAt ( i );
			}
		}
	}

	/// <summary>
	/// Spawns a text label at every land cell, slightly above the ground, showing its x and y
	/// coordinates.
	/// </summary>
	private void DrawDebugCell () {
		int halfX = ( int ) ( CydaFen.Const.HOMELAND_SIZE * 0.5f );
		int halfZ = ( int ) ( CydaFen.Const.HOMELAND_SIZE * 0.5f );

		for ( int i = -halfX ; i < halfX ; i++ ) {
			for ( int j = -halfZ ; j < halfZ ; j++ ) {
				TextMesh textMesh = ( Instantiate ( ResLoader.Ins.Load<UnityEngine.Object> ( "SpriteUI/TextSprite" ) ) as GameObject ).GetComponent<TextMesh> ();
				textMesh.text = String.Format ( "<color=red>{0}</color> , <color=green>{1}</color>" , i , j );
				textMesh.transform.position = new Vector3 ( i + 0.5f , 0.1f , j + 0.5f );
			}
		}
	}

	private void CancelEditMode () {
		// The build panel is always hidden, even outside edit mode.
		Crl<BuildView>.Ins.ShowBuildPanel ( false );
		if ( editGameObj != null ) {
			SetGameObjectWithShader ( editGameObj , shaderDiffuse , Color.white );
			editGameObj = null;
		}
		if ( isInEditMode ) {
			// The structure being edited goes back to where its save has it, with its layers and cells.
			isInEditMode = false;
			var bs = LandView.Ins.GetBaseSaveOnLand ( editStruct.gameobj );
			editStruct.gameobj.transform.position = SavePropUtil.Ins.GetPosition ( bs );
			editStruct.gameobj.transform.eulerAngles = SavePropUtil.Ins.GetRotation ( bs );
			// Rebuilding from the save recomputes the orientation and corner, so the right cells
			// are marked occupied again.
			CreateNewStrucTemplate ( editStruct , bs , editStruct.gameobj );
			// Layers are restored after CreateNewStrucTemplate has set Ignore Raycast, otherwise
			// that call would overwrite them.
			Utils.LoadGameObjLayer ( editStruct.prevGOLayerInfo );
			LandCrl.Ins.AddOccupiedCells ( LandCellCrl.Ins.GetCells ( GetSize ( editStruct.objID , editStruct.orientation ) , editStruct.cornerCell ) );
			LandCrl.Ins.ShowOccupiedCells ();
		}
	}


}
