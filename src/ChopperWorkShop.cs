/*
 * Uses LandObjCrl unchanged, adding no fields or overrides of its own.
 */
using UnityEngine;

public class ChopperWorkShop : LandObjCrl {

}
