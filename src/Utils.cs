using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Shared helpers: hierarchy, layers, coroutines, time, random picks, table reading and formatting.
/// </summary>
public static class Utils
{
    //================ hierarchy

    /// <summary>
    /// Breadth-first search of the descendants (inactive ones too) for the first one with that
    /// name; the transform itself is not tested. Null when absent.
    /// </summary>
    public static Transform FindDeepChild(this Transform parent, string name)
    {
        if (parent == null)
        {
            return null;
        }
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            Transform current = queue.Dequeue();
            for (int i = 0; i < current.childCount; i++)
            {
                Transform child = current.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }

    /// <summary>
    /// Puts the child under the parent at the parent's origin: zero local position, no local
    /// rotation, unit scale (UI rows dropped into a layout container, dialogs into their layer).
    /// </summary>
    public static void SetParent(Transform child, Transform parent)
    {
        child.SetParent(parent, false);
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    /// <summary>
    /// Puts the child under the parent keeping its local position, rotation and scale, so it takes
    /// the same pose relative to the new parent (a tool on a hand snap point).
    /// </summary>
    public static void SetParentIntact(Transform child, Transform parent)
    {
        Vector3 localPosition = child.localPosition;
        Quaternion localRotation = child.localRotation;
        Vector3 localScale = child.localScale;
        child.SetParent(parent, false);
        child.localPosition = localPosition;
        child.localRotation = localRotation;
        child.localScale = localScale;
    }

    /// <summary>
    /// Puts a UI element under the parent keeping its RectTransform layout (anchors, pivot,
    /// anchored position, size) and its local rotation and scale.
    /// </summary>
    public static void SetParentRecTransformIntact(Transform child, Transform parent)
    {
        RectTransform rect = child as RectTransform;
        if (rect == null)
        {
            SetParentIntact(child, parent);
            return;
        }
        Vector2 anchorMin = rect.anchorMin;
        Vector2 anchorMax = rect.anchorMax;
        Vector2 pivot = rect.pivot;
        Vector3 anchoredPosition = rect.anchoredPosition3D;
        Vector2 sizeDelta = rect.sizeDelta;
        Quaternion localRotation = rect.localRotation;
        Vector3 localScale = rect.localScale;
        rect.SetParent(parent, false);
        rect.anchorMin = anchorMin;
        rect.anchorMax = anchorMax;
        rect.pivot = pivot;
        rect.anchoredPosition3D = anchoredPosition;
        rect.sizeDelta = sizeDelta;
        rect.localRotation = localRotation;
        rect.localScale = localScale;
    }

    /// <summary>
    /// Places a UI element over the screen point where the camera sees the world position.
    /// </summary>
    public static void SetRecTranPosition(Camera cam, Vector3 worldPos, RectTransform rectTransform)
    {
        Vector3 screenPos = cam.WorldToScreenPoint(worldPos);
        screenPos.z = rectTransform.position.z;
        rectTransform.position = screenPos;
    }

    /// <summary>
    /// True when child is parent itself or lies anywhere under it.
    /// </summary>
    public static bool IsParent(Transform parent, Transform child)
    {
        if (parent == null)
        {
            return false;
        }
        Transform current = child;
        while (current != null)
        {
            if (current == parent)
            {
                return true;
            }
            current = current.parent;
        }
        return false;
    }

    /// <summary>
    /// True when self belongs to the sender: self is the sender or lies under it.
    /// </summary>
    public static bool CheckForSameGO(Transform self, Transform sender)
    {
        return IsParent(sender, self);
    }

    /// <summary>
    /// Every concrete class of the base type's assembly that derives from it, directly or not.
    /// </summary>
    public static List<Type> GetAllChildTypeOf(Type baseType)
    {
        List<Type> result = new List<Type>();
        foreach (Type t in baseType.Assembly.GetTypes())
        {
            if (t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.IsSubclassOf(baseType))
            {
                result.Add(t);
            }
        }
        return result;
    }

    //================ layers

    public static void SetLayerIncludingChild(GameObject go, int layer)
    {
        go.layer = layer;
        Transform tf = go.transform;
        for (int i = 0; i < tf.childCount; i++)
        {
            SetLayerIncludingChild(tf.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// The index of the lowest layer in the mask (0 when the mask is empty).
    /// </summary>
    public static int GetLayerNumber(LayerMask mask)
    {
        int bits = mask;
        for (int i = 0; i < 32; i++)
        {
            if ((bits & (1 << i)) != 0)
            {
                return i;
            }
        }
        return 0;
    }

    public static bool ContainLayer(this LayerMask mask, int layer)
    {
        int bits = mask;
        return (bits & (1 << layer)) != 0;
    }

    /// <summary>
    /// The layer of the object and of each of its descendants, to put back with LoadGameObjLayer.
    /// </summary>
    public static Dictionary<GameObject, int> SaveGameObjLayer(GameObject go)
    {
        Dictionary<GameObject, int> result = new Dictionary<GameObject, int>();
        SaveLayer(go.transform, result);
        return result;
    }

    static void SaveLayer(Transform tf, Dictionary<GameObject, int> result)
    {
        result[tf.gameObject] = tf.gameObject.layer;
        for (int i = 0; i < tf.childCount; i++)
        {
            SaveLayer(tf.GetChild(i), result);
        }
    }

    /// <summary>
    /// Puts back the saved layers; objects destroyed since are skipped.
    /// </summary>
    public static void LoadGameObjLayer(Dictionary<GameObject, int> saved)
    {
        if (saved == null)
        {
            return;
        }
        foreach (KeyValuePair<GameObject, int> pair in saved)
        {
            if (pair.Key != null)
            {
                pair.Key.layer = pair.Value;
            }
        }
    }

    //================ coroutines

    public static IEnumerator WaitFor(float sec, Action action)
    {
        yield return new WaitForSeconds(sec);
        if (action != null)
        {
            action();
        }
    }

    public static IEnumerator WaitForEndOfFrame(Action action)
    {
        yield return new WaitForEndOfFrame();
        if (action != null)
        {
            action();
        }
    }

    //================ time and network

    static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Seconds since 1970-01-01 UTC. A local time is converted to UTC first; an unspecified one is
    /// taken as UTC.
    /// </summary>
    public static long GetTotalSec(DateTime dt)
    {
        if (dt.Kind == DateTimeKind.Local)
        {
            dt = dt.ToUniversalTime();
        }
        return (long)Math.Floor((dt - epoch).TotalSeconds);
    }

    /// <summary>
    /// Day of the year (1..366) on the device's local calendar for a time in seconds since 1970 UTC.
    /// </summary>
    public static int GetCurrentDayOfYear(long sec)
    {
        return epoch.AddSeconds(sec).ToLocalTime().DayOfYear;
    }

    /// <summary>
    /// Today's day of the year (1..366) from the device clock.
    /// </summary>
    public static int GetCurrentDayOfYear()
    {
        return DateTime.Now.DayOfYear;
    }

    public static bool IsInternetReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// The agent has come to its destination: within ReachDistance of it on the ground plane.
    /// </summary>
    public static bool AgentReachDestination(NavMeshAgent agent)
    {
        Vector3 offset = agent.destination - agent.transform.position;
        offset.y = 0;
        return offset.magnitude <= AgentReachDistance;
    }

    public const float AgentReachDistance = 0.5f;

    //================ random

    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    /// <summary>
    /// Running sums of the weights: 2, 3, 5 gives 2, 5, 10 (the segment ends for RandomIdxInSegment).
    /// </summary>
    public static List<float> CreateSegmentList(List<float> weights)
    {
        List<float> result = new List<float>();
        float sum = 0;
        foreach (float w in weights)
        {
            sum += w;
            result.Add(sum);
        }
        return result;
    }

    /// <summary>
    /// Weighted random index from the segment ends (running sums): draws r in [0, last end) and
    /// returns the first index whose end is above r, so a segment is picked in proportion to its
    /// length and empty segments never. -1 for an empty list or a zero total.
    /// </summary>
    public static int RandomIdxInSegment(List<float> segmentEnds)
    {
        if (segmentEnds == null || segmentEnds.Count == 0)
        {
            return -1;
        }
        float total = segmentEnds[segmentEnds.Count - 1];
        if (total <= 0)
        {
            return -1;
        }
        float r = UnityEngine.Random.Range(0f, total);
        for (int i = 0; i < segmentEnds.Count; i++)
        {
            if (r < segmentEnds[i])
            {
                return i;
            }
        }
        // r equal to the total: the last non-empty segment.
        for (int i = segmentEnds.Count - 1; i > 0; i--)
        {
            if (segmentEnds[i] > segmentEnds[i - 1])
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// A random point of the rectangle [minX,maxX] x [minZ,maxZ] (x in .x, z in .y) outside every
    /// excluded area; area i spans excludeX[i] (min,max) on x and excludeZ[i] on z. After
    /// maxTry draws that all fall in areas, the last draw is returned.
    /// </summary>
    public static Vector2 RandomPointExcept(float minX, float maxX, float minZ, float maxZ, List<Vector2> excludeX, List<Vector2> excludeZ)
    {
        const int maxTry = 100;
        Vector2 point = Vector2.zero;
        for (int t = 0; t < maxTry; t++)
        {
            point = new Vector2(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minZ, maxZ));
            if (!IsInExcludedArea(point, excludeX, excludeZ))
            {
                return point;
            }
        }
        return point;
    }

    static bool IsInExcludedArea(Vector2 point, List<Vector2> excludeX, List<Vector2> excludeZ)
    {
        if (excludeX == null || excludeZ == null)
        {
            return false;
        }
        int count = Math.Min(excludeX.Count, excludeZ.Count);
        for (int i = 0; i < count; i++)
        {
            Vector2 rx = excludeX[i];
            Vector2 rz = excludeZ[i];
            bool inX = point.x >= Mathf.Min(rx.x, rx.y) && point.x <= Mathf.Max(rx.x, rx.y);
            bool inZ = point.y >= Mathf.Min(rz.x, rz.y) && point.y <= Mathf.Max(rz.x, rz.y);
            if (inX && inZ)
            {
                return true;
            }
        }
        return false;
    }

    public static int GetWrapIndex(int index, int count)
    {
        if (count <= 0)
        {
            return 0;
        }
        return ((index % count) + count) % count;
    }

    //================ collections

    /// <summary>
    /// A new list of clones of the items, so the caller can change it freely; empty for null.
    /// </summary>
    public static List<T> GetImmuatableList<T>(List<T> list) where T : ICloneable
    {
        List<T> result = new List<T>();
        if (list == null)
        {
            return result;
        }
        foreach (T item in list)
        {
            result.Add(item == null ? item : (T)item.Clone());
        }
        return result;
    }

    //================ spreadsheet tables
    // A table is an array of row objects, one public property per column, declared in column
    // order. The first column holds the row keys ("ObjID", "Key", ...); the other columns are named
    // after maps, containers or levels. Cells are converted to the asked type (enums by name).

    /// <summary>
    /// Pairs (key column, value column) of the rows from startRow to endRow (-1: to the last row).
    /// Rows with an empty key or an empty value cell are skipped.
    /// </summary>
    public static List<KeyValuePair<K, V>> GetTableValues<K, V>(object[] dataArray, string keyColumn, string valueColumn, int startRow, int endRow)
    {
        List<KeyValuePair<K, V>> result = new List<KeyValuePair<K, V>>();
        if (dataArray == null)
        {
            return result;
        }
        int last = endRow < 0 ? dataArray.Length - 1 : Math.Min(endRow, dataArray.Length - 1);
        for (int i = Math.Max(0, startRow); i <= last; i++)
        {
            object row = dataArray[i];
            if (row == null)
            {
                continue;
            }
            object keyCell = GetCell(row, keyColumn);
            object valueCell = GetCell(row, valueColumn);
            if (IsEmptyCell(keyCell) || IsEmptyCell(valueCell))
            {
                continue;
            }
            result.Add(new KeyValuePair<K, V>(ConvertCell<K>(keyCell), ConvertCell<V>(valueCell)));
        }
        return result;
    }

    /// <summary>
    /// The cell at the column of the row whose key (first column) is rowKey; default when the row,
    /// the column or the value is missing.
    /// </summary>
    public static T GetTableValue<T>(string rowKey, string column, object[] dataArray)
    {
        if (dataArray == null)
        {
            return default(T);
        }
        foreach (object row in dataArray)
        {
            if (row == null)
            {
                continue;
            }
            List<PropertyInfo> columns = GetColumns(row.GetType());
            if (columns.Count == 0)
            {
                continue;
            }
            object key = columns[0].GetValue(row, null);
            if (key != null && key.ToString() == rowKey)
            {
                object cell = GetCell(row, column);
                if (IsEmptyCell(cell))
                {
                    return default(T);
                }
                return ConvertCell<T>(cell);
            }
        }
        return default(T);
    }

    static Dictionary<Type, List<PropertyInfo>> dicTableColumns = new Dictionary<Type, List<PropertyInfo>>();

    static List<PropertyInfo> GetColumns(Type rowType)
    {
        List<PropertyInfo> columns;
        if (!dicTableColumns.TryGetValue(rowType, out columns))
        {
            columns = new List<PropertyInfo>();
            foreach (PropertyInfo p in rowType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.CanRead && p.GetIndexParameters().Length == 0)
                {
                    columns.Add(p);
                }
            }
            // Declaration order (the column order of the sheet).
            columns.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            dicTableColumns.Add(rowType, columns);
        }
        return columns;
    }

    static object GetCell(object row, string column)
    {
        List<PropertyInfo> columns = GetColumns(row.GetType());
        foreach (PropertyInfo p in columns)
        {
            if (p.Name == column)
            {
                return p.GetValue(row, null);
            }
        }
        foreach (PropertyInfo p in columns)
        {
            if (string.Equals(p.Name, column, StringComparison.OrdinalIgnoreCase))
            {
                return p.GetValue(row, null);
            }
        }
        return null;
    }

    static bool IsEmptyCell(object cell)
    {
        return cell == null || (cell is string && ((string)cell).Trim().Length == 0);
    }

    static T ConvertCell<T>(object cell)
    {
        if (cell is T)
        {
            return (T)cell;
        }
        Type type = typeof(T);
        if (type.IsEnum)
        {
            return (T)Enum.Parse(type, cell.ToString().Trim(), true);
        }
        if (type == typeof(string))
        {
            return (T)(object)Convert.ToString(cell, CultureInfo.InvariantCulture);
        }
        return (T)Convert.ChangeType(cell is string ? ((string)cell).Trim() : cell, type, CultureInfo.InvariantCulture);
    }

    //================ text and colour

    /// <summary>
    /// "RRGGBB" or "RRGGBBAA" hex, with or without a leading '#'; alpha 1 when absent.
    /// </summary>
    public static Color GetColorFromHex(string hex)
    {
        string h = hex.Trim().TrimStart('#');
        byte r = byte.Parse(h.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(h.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(h.Substring(4, 2), NumberStyles.HexNumber);
        byte a = h.Length >= 8 ? byte.Parse(h.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    /// <summary>
    /// The number with leading zeros up to the digit count: PaddingZero(5, 2) is "05".
    /// </summary>
    public static string PaddingZero(int value, int digits)
    {
        return value.ToString("D" + digits, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Seconds as "hh:mm:ss" (hours not capped at 24); a negative count shows as 00:00:00.
    /// </summary>
    public static string ToTimeHMS(int sec)
    {
        if (sec < 0)
        {
            sec = 0;
        }
        int h = sec / 3600;
        int m = (sec % 3600) / 60;
        int s = sec % 60;
        return PaddingZero(h, 2) + ":" + PaddingZero(m, 2) + ":" + PaddingZero(s, 2);
    }

    //================ animator

    /// <summary>
    /// Clears the trigger, then sets it, so a trigger still pending from before fires only once.
    /// </summary>
    public static void SetTriggerReset(this Animator animator, string trigger)
    {
        animator.ResetTrigger(trigger);
        animator.SetTrigger(trigger);
    }
}
