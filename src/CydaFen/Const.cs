/*
 * Holds game-wide settings as public static fields: a default rate, the home area extent, a local
 * cache key, popup message text, scene names, layer names, bullet speed, two marker vectors, and
 * salvage, repair and zombie damage amounts. They are static fields rather than const, so any code
 * can reassign them at runtime and every later reader sees the new value.
 */
using UnityEngine;

namespace CydaFen
{
    /// <summary>
    /// 这个类封属静态变量
    /// unity3d中资源类型 Unity Engine Types: https://docs.unity3d.com/ScriptReference/index.AllPages.html
    /// </summary>
    public class Const
    {
        public static float DefaultDPS = 96;
        //famehouse default extent
        public static int HOMELAND_SIZE = 60;

        //Local cache
        public static string KEY_CONFIG = "ZC2_Config";

        //popup messages
        public static string CSTR_INSUF_RESOURCES = "Insufficient resources";
        public static string CSTR_INV_FULL = "Inventory is full";
        public static string CSTR_CANTBUILD_BASEATKED = "You can not build when base is being attacked";

        //scene names
        public static string SCENENAME_PLAYERHOME = "PlayerHome";
        public static string SCENENAME_CONFIG = "ConfigScene";
        public static string SCENENAME_WORLDMAP = "WorldMap";
        public static string SCENENAME_BOOTSTRAP = "StartUp";
        public static string SCENENAME_LOADING = "Loading";        
        public static string SCENENAME_COUNTRYSIDE = "CountrySide";
        public static string SCENENAME_CHURCH = "Church";
        public static string SCENENAME_CRASHSITE = "CrashSite";

        public static string LAYERNAME_ZOMBIE = "Zombie";
        public static string LAYERNAME_TARGET_ZOMBIE = "TargetZombie";
        public static string LAYERNAME_TERRAIN = "Terrain";
        public static string LAYERNAME_GROUND = "Ground";
        public static string LAYERNAME_PLAYER = "Player";
        public static string LAYERNAME_WILDLIFE = "WildLife";
        public static string LAYERNAME_PLAYER_INTERACT = "PlayerInteract";
        public static string LAYERNAME_IGNORE_RAYCAST = "Ignore Raycast";
        public static string LAYERNAME_OBJPICK = "ObjPick";
        public static string Layer_Default = "Default";

        public static float SPEED_BULLET = 40.0f;

        
        /// <summary>
        /// A marker vector with both components at int.MaxValue; because it is a mutable static
        /// struct field, comparisons against it only hold while no code reassigns it.
        /// </summary>
        public static Vector2Int nullVec2 = new Vector2Int(int.MaxValue, int.MaxValue);
        /// <summary>
        /// Only x and y are passed, so z is 0, and int.MaxValue converts to the float 2147483648;
        /// this marker therefore differs from nullVec2 in both type and z.
        /// </summary>
        public static Vector3 nullVec3 = new Vector3(int.MaxValue, int.MaxValue);
        public static int MAXPERC_SALVAGE = 50;
        public static int SALVAGE_TIME = 5;
        public static int REPAIR_TIME = 5;

        // Mini zombie
        public static int ZOMBIEDMG_PERDAY = 500;
    }
}
