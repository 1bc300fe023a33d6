/*
 * Keeps corner columns in step with the fence structures saved on the player-home map. Fence save
 * events and loading the player-home scene call ConstructColumn, which rebuilds listWallNode from
 * the map save through UpdateListWallNode and then places columns A and B at the two ends of each
 * node's wall edge. The CanBuild checks look at neighbouring nodes so that a corner shared by two
 * fences gets one column, and list order decides which node owns it. When nodes are dropped,
 * OnRemoveWallNode passes their column objects to a neighbour sharing that corner or destroys
 * them. listWallNode and the per-node constructed flags are the state all of these methods share.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallBuilder : MonoBehaviour {
  /// <summary>
  /// One fence on the map: its grid cell, its Y rotation and the column objects at its two ends.
  /// The offsets in the Create methods put columns A and B on the cell's +z side for rotation -90,
  /// on the +x side for 0, on the -z side for 90 and on the -x side for 180.
  /// </summary>
  private class WallNode {
    public Vector2Int cell;
    /// <summary>
    /// Set when this node owns a column at end A, or when it must never get one (doors).
    /// Neighbours' CanBuild checks read this flag, so that no second column goes on the same
    /// corner.
    /// </summary>
    public bool columAConstructed = false;
    public bool columnBConstructed = false;
    public BaseSave associatedBS = null;
    public float rotationY = 0.0f;
    /// <summary>
    /// Column object at end A. It is either the one created for this node or one handed over from a
    /// removed neighbour in OnRemoveWallNode.
    /// </summary>
    public GameObject AGO = null;
    public GameObject BGO = null;

    public WallNode(Vector2Int cell, float rotationY, BaseSave associatedBS) {
      // Rotation 270 is stored as -90 so that the single -90 comparison used across the class
      // matches it. Every check uses exact float equality, so a value such as -270 or 360 matches
      // no rotation branch.
      if ( rotationY == 270.0f )
        rotationY = -90.0f;

      this.cell         = cell;
      this.rotationY      = rotationY;
      this.associatedBS   = associatedBS;
    }

    public bool IsVerticalRotation() {
      // True for 0 and 180, whose columns both lie on an x side of the cell.
      return (rotationY == 180.0f || rotationY == 0.0f) ? true : false;
    }

    /// <summary>
    /// The named directions map rotations as Left 180, Right 0, Top -90 and Bot 90, and the
    /// neighbour checks below use these names.
    /// </summary>
    public bool IsRotateLeft() {
      return rotationY == 180.0f;
    }
    
    public bool IsRotateRight() {
      return rotationY == 0.0f;
    }

    public bool IsRotateTop() {
      return rotationY == -90.0f;
    }
    
    public bool IsRotateBot() {
      return rotationY == 90.0f;
    }

    /// <summary>
    /// Gives true for equal rotations and for any pair that mixes 90/-90 with 0/180. It gives false
    /// for opposite pairs (0 with 180, 90 with -90) and for unequal pairs that involve any other
    /// value.
    /// </summary>
    public bool IsConnectWith(WallNode other) {
      if ( other.rotationY == rotationY )
        return true;
      if ( (rotationY == 90.0f || rotationY == -90.0f) &&
          (other.rotationY == 180.0f || other.rotationY == 0.0f) )
        return true;
      if ( (rotationY == 180.0f || rotationY == 0.0f) &&
          (other.rotationY == 90.0f || other.rotationY == -90.0f) )
        return true;
      return false;
    }
  }
  
  /// <summary>
  /// Neighbour found by GetWallNodeAdjAtA/B. adjAtA is true when the corner it shares with the
  /// target is the neighbour's end A and false when it is its end B, which tells OnRemoveWallNode
  /// which field gets the handed-over column.
  /// </summary>
  private class WallNodeAdj {
    public WallNode wallNode;
    public bool     adjAtA;

    public WallNodeAdj(WallNode wn, bool adjAtA) {
      wallNode = wn;
      this.adjAtA = adjAtA;
    }
  }

  /// <summary>
  /// Static handle set in Awake; GetComponent returns a WallBuilder on this same GameObject.
  /// </summary>
  public static WallBuilder Ins;
  /// <summary>
  /// Nodes for all column-bearing fences. It stays null until the first UpdateListWallNode and is
  /// reset to null on entering the player-home scene. Its order decides which of two nodes sharing
  /// a corner builds the column.
  /// </summary>
  private List<WallNode> listWallNode;

  void Awake() {
    Ins = GetComponent<WallBuilder>();
  }

	void Start () {
    // Added and relocated structures go straight to ConstructColumn(object). Deleted ones go
    // through OnStructureWillBeDelete, which applies the same fence-tag test.
    Evt.Ins.AutoRegister(CydaFen.GameEvent.OnSceneLoaded.ToString(), OnSceneLoaded, gameObject);
    Evt.Ins.AutoRegister(CydaFen.GameEvent.OnStructureAdded.ToString(), ConstructColumn, gameObject);
    Evt.Ins.AutoRegister(CydaFen.GameEvent.OnStructureRelocated.ToString(), ConstructColumn, gameObject);
    Evt.Ins.AutoRegister(CydaFen.GameEvent.OnStructureDeleted.ToString(), OnStructureWillBeDelete, gameObject);
  }

  /// <summary>
  /// Rebuilds columns only when the deleted structure carries the Fence tag; a null config counts
  /// as not a fence.
  /// </summary>
  void OnStructureWillBeDelete(object obj) {
    BaseSave    bs  = obj as BaseSave;
    TagCfg      cfg = GameUtil.Ins.GetCfg<TagCfg>(bs);
    if ( cfg != null && cfg.IsTag<CydaFen.ObjTag>( CydaFen.ObjTag.Fence ) ) {
      ConstructColumn();
    }
  }

  /// <summary>
  /// Event entry for added or relocated structures. Fence_NoColumn fences pass this Fence test and
  /// still trigger a rebuild, although UpdateListWallNode gives them no node.
  /// </summary>
  void ConstructColumn(object obj) {
    BaseSave    bs  = obj as BaseSave;
    TagCfg      cfg = GameUtil.Ins.GetCfg<TagCfg>(bs);
    if ( cfg != null && cfg.IsTag<CydaFen.ObjTag>( CydaFen.ObjTag.Fence ) ) {
      ConstructColumn();
    }
  }

  private void OnSceneLoaded(object obj) {
    string scene = obj as string;
    if ( scene == CydaFen.Const.SCENENAME_PLAYERHOME ) {
      // Dropping the list discards every node without calling OnRemoveWallNode, so no column
      // objects are handed over or destroyed here. The rebuild then starts from an empty list.
      if ( null != listWallNode )
        listWallNode.Clear();
      listWallNode = null;
      
      ConstructColumn();
    }
  }

  /// <summary>
  /// Full pass: sync listWallNode with the map save, then give each node any missing column. A
  /// column is built only when this node has not built it and no neighbour already holds that
  /// corner.
  /// </summary>
  public void ConstructColumn() {
    var mapSave = PlayerSave.Ins.GetMapSave(CydaFen.ObjID.PlayerHome);
    if ( null == mapSave ) {  // wait for the mapsave being initialized.
      // The retry runs at the end of the frame and repeats on each later call while the map save
      // is still null.
      StartCoroutine( 
        Utils.WaitForEndOfFrame( () => {
          ConstructColumn();
        })
      );
      return;
    }

    UpdateListWallNode();

    // Each flag is set before the next node is checked, so a later neighbour sharing that corner
    // sees it and skips building a second column; nodes earlier in the list win shared corners.
    // Nodes whose flag is already true, such as doors, are skipped.
    foreach ( WallNode wN in listWallNode ) {
      if ( !wN.columAConstructed && CanBuildAColumn(wN) ) {
        wN.columAConstructed = true;
        CreateColumnAAndSetPosition(wN);
      }

      if ( !wN.columnBConstructed && CanBuildBColumn(wN) ) {
        wN.columnBConstructed = true;
        CreateColumnBAndSetPosition(wN);
      }
    }
  }

  /// <summary>
  /// Rebuilds listWallNode from the map save. The removal loop below empties the list, so
  /// afterwards every current fence gets a new node with both flags false (doors aside), and
  /// ConstructColumn then recreates their columns.
  /// </summary>
  void UpdateListWallNode() {
    if ( null == listWallNode )
      listWallNode = new List<WallNode>();

    // Get current bs that need to create columns around it
    List<BaseSave> listFenceBS          = new List<BaseSave>();
    // This method dereferences mapSave directly and relies on ConstructColumn having checked it is
    // not null before the call.
    MapSave        mapSave              = PlayerSave.Ins.GetMapSave(CydaFen.ObjID.PlayerHome);

    // Only structures tagged Fence and not Fence_NoColumn get nodes; anything without a TagCfg is
    // skipped.
    foreach ( var bs in mapSave.listBaseSave ) {
      var tag = GameUtil.Ins.GetCfg<TagCfg>(bs);
      if ( tag != null && tag.IsTag<CydaFen.ObjTag>( CydaFen.ObjTag.Fence ) && 
                          !tag.IsTag<CydaFen.ObjTag>( CydaFen.ObjTag.Fence_NoColumn ) )
        listFenceBS.Add(bs);
    }


    // Collect the WallNode that need to be removed
    var listWNAbountToRemove = new List<WallNode>();
    foreach ( var wallNode in listWallNode ) {
      // A node is marked when its saved structure is no longer a column-bearing fence. Marked
      // nodes are never offered handed-over columns in OnRemoveWallNode.
      if ( !listFenceBS.Contains(wallNode.associatedBS) ) {
        listWNAbountToRemove.Add(wallNode);
      } 
    }


    // Remove every WallNode, handing its columns over to neighbours or destroying them
    if ( listWallNode.Count > 0 ) {
      // Walking backwards lets RemoveAt run inside the loop. FindWallNode searches only nodes
      // still in the list, so a column can only be passed to a node at a lower index, and that
      // node is processed later in this same loop.
      for ( int i = listWallNode.Count - 1; i >= 0; i-- ) {
        var wn = listWallNode[i];
        OnRemoveWallNode(wn, listWNAbountToRemove);
        listWallNode.RemoveAt(i);
      }
    }

    
    // Collect the BaseSave that need to add to listWallNode
    List<BaseSave>    listBSAbountToAdd   = new List<BaseSave>();
    foreach ( var fenceBS in listFenceBS ) {
      // listWallNode is empty after the loop above, so Find returns null for every fence and each
      // one is queued for adding.
      var wallNode = listWallNode.Find( item => item.associatedBS == fenceBS );
      if ( null == wallNode )
        listBSAbountToAdd.Add(fenceBS);
    }


    // Add nodes to listWallNode that need to construct column
    foreach ( var bs in listBSAbountToAdd ) {
      // The node's cell comes from the saved world position, and its rotation from the Y component
      // of the saved rotation.
      var pos = SavePropUtil.Ins.GetPosition(bs);
      var rot = SavePropUtil.Ins.GetRotation(bs);
      var cell = AutoGenManagers<LandCellCrl>.Ins.GetCell(pos);
      WallNode wallNode = new WallNode(cell, rot.y, bs);

      listWallNode.Add(wallNode);

      var varID = SavePropUtil.Ins.GetVarID(bs);
      // Door nodes start with both flags set. ConstructColumn therefore builds no columns for
      // them, and neighbours' CanBuild checks treat both door corners as taken.
      if ( varID == CydaFen.BuildVarID.Door ) {
        wallNode.columAConstructed     = true;
        wallNode.columnBConstructed    = true;
      }
    }
  }

  /// <summary>
  /// Passes each column curWN owns to one neighbour that shares that corner and is not marked for
  /// removal, and sets the matching flag on that neighbour. If no such neighbour exists, the column
  /// object is destroyed. The first eligible entry in the adjacency list wins, and the break keeps
  /// one object from going to two nodes.
  /// </summary>
  void OnRemoveWallNode(WallNode curWN, List<WallNode> listWNAbountToRemove) {
    if ( curWN.columAConstructed ) {
      bool has = false;
      List<WallNodeAdj> listWNAdj = GetWallNodeAdjAtA(curWN);
      foreach ( var wnAdj in listWNAdj ) {
        if ( !listWNAbountToRemove.Contains(wnAdj.wallNode) ) {
          has = true;
          // Example: a -90 node's A corner is also the A end of a 90 node in its top cell. That
          // entry has adjAtA true, so the column goes into the neighbour's AGO.
          if ( wnAdj.adjAtA ) {
            wnAdj.wallNode.AGO = curWN.AGO;
            wnAdj.wallNode.columAConstructed = true;
          } else {
            wnAdj.wallNode.BGO = curWN.AGO;
            wnAdj.wallNode.columnBConstructed = true;
          }
          break;
        }
      }
      if ( !has )
        Destroy(curWN.AGO);
    }

    // End B works the same way with GetWallNodeAdjAtB, and BGO goes to whichever end of the
    // neighbour meets that corner.
    if ( curWN.columnBConstructed ) {
      bool has = false;
      List<WallNodeAdj> listWNAdj = GetWallNodeAdjAtB(curWN);
      foreach ( var wnAdj in listWNAdj ) {
        if ( !listWNAbountToRemove.Contains(wnAdj.wallNode) ) {
          has= true;
          if ( wnAdj.adjAtA ) {
            wnAdj.wallNode.AGO = curWN.BGO;
            wnAdj.wallNode.columAConstructed = true;
          } else {
            wnAdj.wallNode.BGO = curWN.BGO;
            wnAdj.wallNode.columnBConstructed = true;
          }
          break;
        }
      }
      if ( !has )
        Destroy(curWN.BGO);
    }
  }

  /// <summary>
  /// True when no neighbour already holds a column on this node's B corner. In
  /// CreateColumnBAndSetPosition, rotations 0 and 90 both place B at the cell centre plus (+0.5,
  /// -0.5), so they share one branch. Each test names a neighbour cell and a rotation whose end
  /// meets that corner, then reads that end's flag.
  /// </summary>
  bool CanBuildBColumn(WallNode targetWN) {
    int         xCells          = (int)LandView.Ins.landX;
    int         zCells          = (int)LandView.Ins.landZ;
    Vector2Int  cell            = targetWN.cell;
    
    // Each branch below reads only the three neighbours around its corner, and a cell equal to
    // CydaFen.Const.nullVec2 is not looked up.
    Vector2Int  topCell         = AutoGenManagers<LandCellCrl>.Ins.GetTopCell(cell, xCells, zCells);
    Vector2Int  topLeftCell     = AutoGenManagers<LandCellCrl>.Ins.GetTopLeftCell(cell, xCells, zCells);
    Vector2Int  leftCell        = AutoGenManagers<LandCellCrl>.Ins.GetLeftCell(cell, xCells, zCells);
    Vector2Int  topRightCell    = AutoGenManagers<LandCellCrl>.Ins.GetTopRightCell(cell, xCells, zCells);
    Vector2Int  rightCell       = AutoGenManagers<LandCellCrl>.Ins.GetRightCell(cell, xCells, zCells);
    Vector2Int  botRightCell    = AutoGenManagers<LandCellCrl>.Ins.GetBotRightCell(cell, xCells, zCells);
    Vector2Int  botCell         = AutoGenManagers<LandCellCrl>.Ins.GetBotCell(cell, xCells, zCells);
    Vector2Int  botLeftCell     = AutoGenManagers<LandCellCrl>.Ins.GetBotLeftCell(cell, xCells, zCells);

    // Example with cellPos (0,0,0): this node's B is at (0.5, 0, 0.5). A 0-rotation node in the
    // top cell has its B at its own centre plus (0.5, 0, -0.5), which is the same point when that
    // cell's centre is one unit toward +z.
    if ( targetWN.rotationY == -90.0f ) {
      if ( topCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(topCell);
        if ( null != wn && wn.IsRotateRight() && wn.columnBConstructed ) {
          return false;
        }
      }

      if ( topRightCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(topRightCell);
        if ( null != wn ) {
          if ( wn.IsRotateLeft() && wn.columnBConstructed ) {
            return false;
          }
          if ( wn.IsRotateBot() && wn.columAConstructed ) {
            return false;
          }
        }
      }

      if ( rightCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(rightCell);
        if ( null != wn ) {
          if ( wn.IsRotateTop() && wn.columAConstructed ) {
            return false;
          }
          if ( wn.IsRotateLeft() && wn.columAConstructed ) {
            return false;
          }
        }
      }
    } else if ( targetWN.rotationY == 0.0f || 
                targetWN.rotationY == 90.0f ) {
      if ( rightCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(rightCell);
        if ( null != wn ) {
          if ( wn.IsRotateBot() && wn.columAConstructed ) {
            return false;
          }
          if ( wn.IsRotateLeft() && wn.columnBConstructed ) {
            return false;
          }
        }
      }

      if ( botRightCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(botRightCell);
        if ( null != wn ) {
          if ( wn.IsRotateTop() && wn.columAConstructed ) {
            return false;
          }
          if ( wn.IsRotateLeft() && wn.columAConstructed ) {
            return false;
          }
        }
      }

      if ( botCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(botCell);
        if ( null != wn ) {
          if ( wn.IsRotateTop() && wn.columnBConstructed ) {
            return false;
          }
          if ( wn.IsRotateRight() && wn.columAConstructed ) {
            return false;
          }
        }
      }
    } else if ( targetWN.rotationY == 180.0f ) {
      if ( leftCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(leftCell);
        if ( null != wn && wn.IsRotateBot() && wn.columnBConstructed) {
          return false;
        }
      }

      if ( botLeftCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(botLeftCell);
        if ( null != wn ) {
          if ( wn.IsRotateTop() && wn.columnBConstructed ) {
            return false;
          }
          if ( wn.IsRotateRight() && wn.columAConstructed ) {
            return false;
          }
        }
      }

      if ( botCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(botCell);
        if ( null != wn ) {
          if ( wn.IsRotateTop() && wn.columAConstructed ) {
            return false;
          }
          if ( wn.IsRotateLeft() && wn.columAConstructed ) {
            return false;
          }
        }
      }
    }

    // A rotation outside the four handled values skips every branch and also reaches true.
    return true;
  }

  /// <summary>
  /// Mirror of CanBuildBColumn for end A. Rotations -90 and 180 share a branch because both place A
  /// at the cell centre plus (-0.5, +0.5).
  /// </summary>
  bool CanBuildAColumn(WallNode targetWN) {
    int         xCells          = (int)LandView.Ins.landX;
    int         zCells          = (int)LandView.Ins.landZ;
    Vector2Int  cell            = targetWN.cell;
    
    Vector2Int  topCell         = AutoGenManagers<LandCellCrl>.Ins.GetTopCell(cell, xCells, zCells);
    Vector2Int  topLeftCell     = AutoGenManagers<LandCellCrl>.Ins.GetTopLeftCell(cell, xCells, zCells);
    Vector2Int  leftCell        = AutoGenManagers<LandCellCrl>.Ins.GetLeftCell(cell, xCells, zCells);
    Vector2Int  topRightCell    = AutoGenManagers<LandCellCrl>.Ins.GetTopRightCell(cell, xCells, zCells);
    Vector2Int  rightCell       = AutoGenManagers<LandCellCrl>.Ins.GetRightCell(cell, xCells, zCells);
    Vector2Int  botRightCell    = AutoGenManagers<LandCellCrl>.Ins.GetBotRightCell(cell, xCells, zCells);
    Vector2Int  botCell         = AutoGenManagers<LandCellCrl>.Ins.GetBotCell(cell, xCells, zCells);
    Vector2Int  botLeftCell     = AutoGenManagers<LandCellCrl>.Ins.GetBotLeftCell(cell, xCells, zCells);

    if ( targetWN.rotationY == -90.0f || 
         targetWN.rotationY == 180.0f ) {
      if ( topCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(topCell);
        if ( null != wn ) {
          if ( wn.IsRotateLeft() && wn.columnBConstructed ) {
            return false;
          }
          if ( wn.IsRotateBot() && wn.columAConstructed ) {
            return false;
          }
        }
      }

      // A 0-rotation node in the top-left cell has B at its centre plus (0.5, -0.5). That point
      // coincides with this A corner when the cell lies one unit toward -x and +z.
      if ( topLeftCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(topLeftCell);
        if ( null != wn ) {
          if ( wn.IsRotateRight() && wn.columnBConstructed ) {
            return false;
          }
          if ( wn.IsRotateBot() && wn.columnBConstructed ) {
            return false;
          }
        }
      }

      if ( leftCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(leftCell);
        if ( null != wn ) {
          if ( wn.IsRotateTop() && wn.columnBConstructed ) {
            return false;
          }
          if ( wn.IsRotateRight() && wn.columAConstructed ) {
            return false;
          }
        }
      }
    } else if ( targetWN.rotationY == 0.0f ) {
      // Rotation 0 has A at (+0.5, +0.5), the corner it shares with the top, top-right and right
      // cells.
      if ( topCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(topCell);
        if ( null != wn ) {
          if ( wn.IsRotateBot() && wn.columnBConstructed ) {
            return false;
          }
          if ( wn.IsRotateRight() && wn.columnBConstructed ) {
            return false;
          }
        }
      }

      if ( topRightCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(topRightCell);
        if ( null != wn ) {
          if ( wn.IsRotateLeft() && wn.columnBConstructed ) {
            return false;
          }
          if ( wn.IsRotateBot() && wn.columAConstructed ) {
            return false;
          }
        }
      }

      if ( rightCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(rightCell);
        if ( null != wn &&
             wn.IsRotateTop() && wn.columAConstructed ) {
          return false;
        }
      }
    } else if ( targetWN.rotationY == 90.0f ) {
      // Rotation 90 has A at (-0.5, -0.5), the corner it shares with the left, bottom-left and
      // bottom cells.
      if ( leftCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(leftCell);
        if ( null != wn ) {
          if ( wn.IsRotateRight() && wn.columnBConstructed ) {
            return false;
          }
          if ( wn.IsRotateBot() && wn.columnBConstructed ) {
            return false;
          }
        }
      }

      if ( botLeftCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(botLeftCell);
        if ( null != wn ) {
          if ( wn.IsRotateTop() && wn.columnBConstructed ) {
            return false;
          }
          if ( wn.IsRotateRight() && wn.columAConstructed ) {
            return false;
          }
        }
      }

      if ( botCell != CydaFen.Const.nullVec2 ) {
        var wn = FindWallNode(botCell);
        if ( null != wn &&
             wn.IsRotateLeft() && wn.columAConstructed ) {
          return false;
        }
      }
    }

    return true;
  }

  /// <summary>
  /// Lists the neighbours whose column ends meet this node's A corner. It uses the same cell and
  /// rotation pairs that CanBuildAColumn tests but ignores their flags. Entries follow the order in
  /// which the cells are tested below, and OnRemoveWallNode takes the first eligible one.
  /// </summary>
  List<WallNodeAdj> GetWallNodeAdjAtA(WallNode targetWN) {
    List<WallNodeAdj>   listWNAdj     = new List<WallNodeAdj>();

    int         xCells          = (int)LandView.Ins.landX;
    int         zCells          = (int)LandView.Ins.landZ;
    Vector2Int  cell            = targetWN.cell;
    
    Vector2Int  topCell         = AutoGenManagers<LandCellCrl>.Ins.GetTopCell(cell, xCells, zCells);
    Vector2Int  topLeftCell     = AutoGenManagers<LandCellCrl>.Ins.GetTopLeftCell(cell, xCells, zCells);
    Vector2Int  leftCell        = AutoGenManagers<LandCellCrl>.Ins.GetLeftCell(cell, xCells, zCells);
    Vector2Int  topRightCell    = AutoGenManagers<LandCellCrl>.Ins.GetTopRightCell(cell, xCells, zCells);
    Vector2Int  rightCell       = AutoGenManagers<LandCellCrl>.Ins.GetRightCell(cell, xCells, zCells);
    Vector2Int  botRightCell    = AutoGenManagers<LandCellCrl>.Ins.GetBotRightCell(cell, xCells, zCells);
    Vector2Int  botCell         = AutoGenManagers<LandCellCrl>.Ins.GetBotCell(cell, xCells, zCells);
    Vector2Int  botLeftCell     = AutoGenManagers<LandCellCrl>.Ins.GetBotLeftCell(cell, xCells, zCells);

    if ( targetWN.rotationY == -90.0f || 
         targetWN.rotationY == 180.0f ) {
      if ( topCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(topCell);
        // The else-if adds at most one entry per cell, since FindWallNode returns one node and a
        // node has a single rotation.
        if ( null != wallNode && wallNode.IsRotateLeft() ) {
          listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
        } else if ( null != wallNode && wallNode.IsRotateBot() ) {
          listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
        }
      }

      if ( topLeftCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(topLeftCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateRight() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          } else if ( wallNode.IsRotateBot() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          }
        }
      }

      if ( leftCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(leftCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateTop() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          } else if ( wallNode.IsRotateRight() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          }
        }
      }
    } else if ( targetWN.rotationY == 0.0f ) {
      if ( topCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(topCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateBot() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          } else if ( wallNode.IsRotateRight() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          }
        }
      }

      if ( topRightCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(topRightCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateLeft() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          } else if ( wallNode.IsRotateBot() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          }
        }
      }

      if ( rightCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(rightCell);
        if ( null != wallNode &&
             wallNode.IsRotateTop() ) {
          listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
        }
      }
    } else if ( targetWN.rotationY == 90.0f ) {
      if ( leftCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(leftCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateRight() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          } else if ( wallNode.IsRotateBot() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          }
        }
      }

      if ( botLeftCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(botLeftCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateTop() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          } else if ( wallNode.IsRotateRight() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          }
        }
      }

      if ( botCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(botCell);
        if ( null != wallNode && wallNode.IsRotateLeft() ) {
          listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
        }
      }
    }

    return listWNAdj;
  }
  
  /// <summary>
  /// Counterpart for corner B, matching CanBuildBColumn's pairs; adjAtA again records which end of
  /// the neighbour lies on that corner.
  /// </summary>
  List<WallNodeAdj> GetWallNodeAdjAtB(WallNode targetWN) {
    List<WallNodeAdj>   listWNAdj     = new List<WallNodeAdj>();

    int         xCells          = (int)LandView.Ins.landX;
    int         zCells          = (int)LandView.Ins.landZ;
    Vector2Int  cell            = targetWN.cell;
    
    Vector2Int  topCell         = AutoGenManagers<LandCellCrl>.Ins.GetTopCell(cell, xCells, zCells);
    Vector2Int  topLeftCell     = AutoGenManagers<LandCellCrl>.Ins.GetTopLeftCell(cell, xCells, zCells);
    Vector2Int  leftCell        = AutoGenManagers<LandCellCrl>.Ins.GetLeftCell(cell, xCells, zCells);
    Vector2Int  topRightCell    = AutoGenManagers<LandCellCrl>.Ins.GetTopRightCell(cell, xCells, zCells);
    Vector2Int  rightCell       = AutoGenManagers<LandCellCrl>.Ins.GetRightCell(cell, xCells, zCells);
    Vector2Int  botRightCell    = AutoGenManagers<LandCellCrl>.Ins.GetBotRightCell(cell, xCells, zCells);
    Vector2Int  botCell         = AutoGenManagers<LandCellCrl>.Ins.GetBotCell(cell, xCells, zCells);
    Vector2Int  botLeftCell     = AutoGenManagers<LandCellCrl>.Ins.GetBotLeftCell(cell, xCells, zCells);

    if ( targetWN.rotationY == -90.0f ) {
      if ( topCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(topCell);
        if ( null != wallNode &&
             wallNode.IsRotateRight() ) {
          listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
        }
      }
      
      if ( topRightCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(topRightCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateLeft() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          } else if ( wallNode.IsRotateBot() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          }
        }
      }

      if ( rightCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(rightCell);
        if ( null != wallNode ) {
          // A -90 node's B is at (+0.5, +0.5). A -90 node in the right cell has A at its centre
          // plus (-0.5, +0.5), which is the same point one unit toward +x, hence adjAtA true.
          if ( wallNode.IsRotateTop() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          } else if ( wallNode.IsRotateLeft() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          }
        }
      }
    } else if ( targetWN.rotationY == 0.0f || 
                targetWN.rotationY == 90.0f ) {
      if ( rightCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(rightCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateBot() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          } else if ( wallNode.IsRotateLeft() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          }
        }
      }

      if ( botRightCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(botRightCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateTop() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          } else if ( wallNode.IsRotateLeft() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          }
        }
      }

      if ( botCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(botCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateTop() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          } else if ( wallNode.IsRotateRight() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          }
        }
      }
    } else if ( targetWN.rotationY == 180.0f ) {
      if ( leftCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(leftCell);
        if ( null != wallNode && wallNode.IsRotateBot() ) {
          listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
        }
      }

      if ( botLeftCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(botLeftCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateTop() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, false ) );
          } else if ( wallNode.IsRotateRight() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          }
        }
      }

      if ( botCell != CydaFen.Const.nullVec2 ) {
        var wallNode = FindWallNode(botCell);
        if ( null != wallNode ) {
          if ( wallNode.IsRotateTop() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          } else if ( wallNode.IsRotateLeft() ) {
            listWNAdj.Add( new WallNodeAdj( wallNode, true ) );
          }
        }
      }
    }

    return listWNAdj;
  }

  /// <summary>
  /// Instantiates the column prefab for this fence's objID, using its structure path with the
  /// variant forced to None plus "_Column", and places it at the A corner. Example: cellPos (3, 0,
  /// 7) with rotation 0 gives (3.5, 0, 7.5). The caller sets columAConstructed; this method only
  /// stores the object in AGO.
  /// </summary>
  void CreateColumnAAndSetPosition(WallNode wn) {

    string      resPath = AutoGenManagers<Mapping>.Ins.GetPrefabResPathFor( wn.associatedBS.objID, 
                                                                            CydaFen.ObjPath.Structure, 
                                                                            CydaFen.BuildVarID.None ) + "_Column";
    GameObject  go      = GameObject.Instantiate<GameObject>( Resources.Load<GameObject>(resPath) );
    Vector3     cellPos = AutoGenManagers<LandCellCrl>.Ins.GetCellPosition( wn.cell );
    Vector3     targetPos = Vector3.zero;
    // -90 and 180 use the same offset here, which is why CanBuildAColumn and GetWallNodeAdjAtA
    // group them.
    if ( wn.rotationY == -90.0f ) {
      targetPos.x = cellPos.x - 0.5f;
      targetPos.y = cellPos.y;
      targetPos.z = cellPos.z + 0.5f;
    } else if ( wn.rotationY == 0.0f ) {
      targetPos.x = cellPos.x + 0.5f;
      targetPos.y = cellPos.y;
      targetPos.z = cellPos.z + 0.5f;
    } else if ( wn.rotationY == 90.0f ) {
      targetPos.x = cellPos.x - 0.5f;
      targetPos.y = cellPos.y;
      targetPos.z = cellPos.z - 0.5f;
    } else if ( wn.rotationY == 180.0f ) {
      targetPos.x = cellPos.x - 0.5f;
      targetPos.y = cellPos.y;
      targetPos.z = cellPos.z + 0.5f;
    }
    
    go.transform.position = targetPos;
    wn.AGO                = go;
  }

  /// <summary>
  /// Same as the A version but for end B. With cellPos (3, 0, 7) and rotation 0, the column goes to
  /// (3.5, 0, 6.5).
  /// </summary>
  void CreateColumnBAndSetPosition(WallNode wn) {

    string      resPath = AutoGenManagers<Mapping>.Ins.GetPrefabResPathFor( wn.associatedBS.objID, 
                                                                            CydaFen.ObjPath.Structure, 
                                                                            CydaFen.BuildVarID.None ) + "_Column";
    GameObject  go      = GameObject.Instantiate<GameObject>( Resources.Load<GameObject>(resPath) );
    Vector3     cellPos = AutoGenManagers<LandCellCrl>.Ins.GetCellPosition( wn.cell );
    Vector3     targetPos = Vector3.zero;
    // 0 and 90 share the B offset (+0.5, -0.5), matching the grouping in CanBuildBColumn and
    // GetWallNodeAdjAtB.
    if ( wn.rotationY == -90.0f ) {
      targetPos.x = cellPos.x + 0.5f;
      targetPos.y = cellPos.y;
      targetPos.z = cellPos.z + 0.5f;
    } else if ( wn.rotationY == 0.0f ) {
      targetPos.x = cellPos.x + 0.5f;
      targetPos.y = cellPos.y;
      targetPos.z = cellPos.z - 0.5f;
    } else if ( wn.rotationY == 90.0f ) {
      targetPos.x = cellPos.x + 0.5f;
      targetPos.y = cellPos.y;
      targetPos.z = cellPos.z - 0.5f;
    } else if ( wn.rotationY == 180.0f ) {
      targetPos.x = cellPos.x - 0.5f;
      targetPos.y = cellPos.y;
      targetPos.z = cellPos.z - 0.5f;
    }
    
    go.transform.position = targetPos;
    wn.BGO                = go;
  }

  /// <summary>
  /// Returns the first node in list order on that cell, or null. A second node on the same cell is
  /// never returned, and nodes already removed from the list are not found.
  /// </summary>
  WallNode FindWallNode(Vector2Int cell) {
    return listWallNode.Find( item => item.cell == cell );
  }
}
