/*
 * Declares FireBaseCrl, an AutoGenManagers<FireBaseCrl> subclass with no members of its own.
 */
using Newtonsoft.Json;
using UnityEngine;
using static FWConst;

public class FireBaseCrl : AutoGenManagers<FireBaseCrl>
{
}
