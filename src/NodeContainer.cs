/*
 * Builds a reflection-driven editor panel for one CfgNode. Start loads the input prefabs from
 * Resources, wires the buttons, then creates one widget per public field of the node's type, or a
 * single widget when the type itself is int, float, long, string, an enum, a List or a Dictionary.
 * Each widget gets a closure that writes its edited value back into cfgNode.value, and Validate
 * runs them in creation order. Nested objects, list items and dictionary entries open a fresh
 * NodeContainer under the detail panel, whose OK listener validates it, copies value-type results
 * back and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;


public class NodeContainer : MonoBehaviour
{
    /// <summary>
    /// Parent for the widgets Start creates; list and dictionary rows go under each ListInput's own
    /// container instead.
    /// </summary>
    public Transform container;
    /// <summary>
    /// The node being edited; validate actions either mutate its value through reflection or
    /// replace it, so an opener holding the same CfgNode reads the result from it after Validate.
    /// </summary>
    public CfgNode cfgNode;

    /// <summary>
    /// Prefabs are loaded once in Start, so the Create helpers have nothing to instantiate before
    /// Start has run.
    /// </summary>
    private UnityEngine.Object resPrimativeInput;
    private UnityEngine.Object resListInput;
    private UnityEngine.Object resListInputItem;
    private UnityEngine.Object resEnumInput;
    private UnityEngine.Object resNodeContainer;
    private UnityEngine.Object resObjInput;
    private UnityEngine.Object resDicItem;
    private UnityEngine.Object resBooleanInput;

    public Button btnAdd;
    public Button btnUpdate;
    public Button btnDelete;
    public Button btnOK;

    /// <summary>
    /// Every widget created for this node, in creation order; Validate walks this list.
    /// </summary>
    public List<IInputField> listInputFields = new List<IInputField>();

    /// <summary>
    /// Only chooses which buttons show: an outermost panel shows Add, or Update and Delete, while a
    /// nested panel shows only OK. Widgets are built later in Start from cfgNode, so the node has
    /// to be assigned before that first frame, as the openers do right after Instantiate.
    /// </summary>
    public void ContainNode(CfgNode node, bool outmost = false, bool showAdd = true)
    {
        cfgNode = node;

        if (outmost)
        {
            if (showAdd)
            {
                ShowAdd();
            } else
            {
                ShowUpdate();
            }
        } else
        {
            ShowOK();
        }
    }

    void Start ()
    {
        resPrimativeInput = Resources.Load("ConfigScene/PrimativeInput");
        resListInput = Resources.Load("ConfigScene/ListInput");
        resListInputItem = Resources.Load("ConfigScene/ListInputItem");
        resEnumInput = Resources.Load("ConfigScene/EnumInput");
        resNodeContainer = Resources.Load("ConfigScene/NodeContainer");
        resObjInput = Resources.Load("ConfigScene/ObjInput");
        resDicItem = Resources.Load("ConfigScene/DicItem");
        resBooleanInput = Resources.Load("ConfigScene/BooleanInput");

        // Add, Update and Delete are handled by the scene singleton; OK only validates this panel.
        btnAdd.onClick.AddListener(() => {
            ConfigSceneView.Ins.OnClickAdd();
        });

        btnUpdate.onClick.AddListener(() => {
            ConfigSceneView.Ins.OnClickUpdate();
        });

        btnDelete.onClick.AddListener(() => {
            ConfigSceneView.Ins.OnClickDelete();
        });

        btnOK.onClick.AddListener(OnClickOK);

        // Classes and structs get one widget per public field; int, float, long, string, enums and
        // containers are edited as a single value.
        bool needListField = IsNeedToListField(cfgNode.type);

        if (needListField)
        {
            // Struct owners only show fields named x, y or z; for Vector3, x, y and z are shown
            // and every other public field is skipped.
            bool isStruct = IsNodeAStruct(cfgNode.type);

            FieldInfo[] fields = cfgNode.type.GetFields();
            foreach (FieldInfo field in fields)
            {
                if (isStruct)
                {
                    if (!IsSupportField(field))
                    {
                        continue;
                    }
                }
				
				// A null value is replaced by a new instance before the first shown field is read,
				// so GetValue has an owner; for a class this needs a parameterless constructor,
				// and if no field is shown the value stays null.
				if (cfgNode.value == null)
				{
					cfgNode.value = Activator.CreateInstance (cfgNode.type);
				}

                // Each closure below captures this per-iteration copy and writes only its own
                // field.
                FieldInfo cpyFieldInfo = field;
                Type fieldType = field.FieldType;
                // Read once: the widget is seeded with this snapshot, and the object branches keep
                // it, so later changes made elsewhere are not seen.
                object fieldValue = field.GetValue(cfgNode.value);

                if (IsPrimative(fieldType))
                {
                    PrimativeInput priInput = CreatePrimative();
                    listInputFields.Add(priInput);
                    priInput.fieldName.text = field.Name;
                    priInput.ParseValue(fieldValue, fieldType);

                    // Runs only on Validate, not on each keystroke; until then cfgNode.value keeps
                    // the old field value.
                    priInput.ValidateAction = () => {
                        // When the node is a struct, cfgNode.value is a boxed copy and SetValue
                        // changes that box, so the opener only sees the change by reading
                        // node.value back.
                        cpyFieldInfo.SetValue(cfgNode.value, priInput.GetCoreData());
                    };

                }
                else if (fieldType == typeof(bool))
                {
                    BooleanInput boolInput = CreateBoolInput();
                    listInputFields.Add(boolInput);
                    boolInput.label.text = field.Name;
                    boolInput.ParseValue(fieldValue, fieldType);

                    boolInput.ValidateAction = () => {
                        cpyFieldInfo.SetValue(cfgNode.value, boolInput.GetCoreData());
                    };
                }
                else if (IsEnum(fieldType))
                {
                    EnumInput enumInput = CreateEnumInput();
                    listInputFields.Add(enumInput);
                    enumInput.fieldName.text = field.Name;
                    enumInput.ParseValue(fieldValue, fieldType);

                    enumInput.ValidateAction = () => {
                        cpyFieldInfo.SetValue(cfgNode.value, enumInput.GetCoreData());
                    };
                }
                else if (IsContainer(fieldType))
                {
                    bool isList = IsContainerAList(fieldType);
                    if (isList)
                    {
                        // Passing the FieldInfo makes the container's validate action assign to
                        // this field instead of replacing cfgNode.value.
                        CreateListInput(fieldType, fieldValue, cfgNode, field);
                    }
                    else
                    {
                        CreateDicInput(fieldType, fieldValue, cfgNode, field);
                    }
                }
				else if(cfgNode.type.IsClass)
				{
					ObjInput objInput = CreateObjInput();
					listInputFields.Add(objInput);
					objInput.label.text = field.Name;

					objInput.btnEdit.onClick.RemoveAllListeners();
					objInput.btnEdit.onClick.AddListener(()=>{
						// A null field is created on the first Edit click and kept in the captured
						// fieldValue, so the validate action below stores the new instance even if
						// the sub-panel's own OK is never clicked.
						if (fieldValue == null)
						{
							fieldValue = Activator.CreateInstance(fieldType);
						}

						CfgNode newNode = new CfgNode(fieldType, fieldValue);
						// Each click opens a new sub-panel under the scene's detail panel; the new
						// CfgNode holds the same object or box as fieldValue, so the sub-panel's
						// edits land in fieldValue.
						NodeContainer newNodeContainer = (Instantiate(resNodeContainer) as GameObject).GetComponent<NodeContainer>();

						Utils.SetParentRecTransformIntact(newNodeContainer.transform, ConfigSceneView.Ins.detailPanel.transform);
						newNodeContainer.ContainNode(newNode, outmost: false, showAdd: true);

						// Start adds OnClickOK to the same button when it runs, so one click
						// validates the sub-panel a second time; every validate action overwrites
						// its target, so the repeat gives the same result.
						newNodeContainer.btnOK.onClick.AddListener(()=> {
							newNodeContainer.Validate();
							GameObject.Destroy(newNodeContainer.gameObject);
						});
					});

					// Stores whatever fieldValue holds now; for a struct field this writes the
					// edited box back, which is how changes reach a struct field inside a class.
					objInput.ValidateAction = () => {
						cpyFieldInfo.SetValue(cfgNode.value, fieldValue);
					};
				}
                else
                {
                    // Same as the class branch, except that a null fieldValue is handed to the
                    // sub-panel as is.
                    ObjInput objInput = CreateObjInput();
                    listInputFields.Add(objInput);
                    objInput.label.text = field.Name;

                    objInput.btnEdit.onClick.RemoveAllListeners();
                    objInput.btnEdit.onClick.AddListener(() => {
                        CfgNode newNode = new CfgNode(fieldType, fieldValue);
                        NodeContainer newNodeContainer = (Instantiate(resNodeContainer) as GameObject).GetComponent<NodeContainer>();

                        Utils.SetParentRecTransformIntact(newNodeContainer.transform, ConfigSceneView.Ins.detailPanel.transform);
                        newNodeContainer.ContainNode(newNode, outmost: false, showAdd: true);

                        newNodeContainer.btnOK.onClick.AddListener(() => {
                            newNodeContainer.Validate();
                            GameObject.Destroy(newNodeContainer.gameObject);
                        });
                    });

                    objInput.ValidateAction = () => {
                        cpyFieldInfo.SetValue(cfgNode.value, fieldValue);
                    };
                }
            }
        } else
        {
            // The node's type is itself the edited value, so each widget's validate action
            // replaces cfgNode.value rather than setting a field.
            Type type = cfgNode.type;
            object typeValue = cfgNode.value;

            if (IsPrimative(cfgNode.type))
            {
                PrimativeInput priInput = CreatePrimative();
                listInputFields.Add(priInput);
                priInput.fieldName.text = cfgNode.type.Name;
                priInput.ParseValue(cfgNode.value, cfgNode.type);

                priInput.ValidateAction = () => {
                    cfgNode.value = priInput.GetCoreData();
                };
            }
            else if (cfgNode.type == typeof(bool))
            {
                BooleanInput boolInput = CreateBoolInput();
                listInputFields.Add(boolInput);
                boolInput.label.text = cfgNode.type.Name;
                boolInput.ParseValue(cfgNode.value, cfgNode.type);

                boolInput.ValidateAction = () => {
                    cfgNode.value = boolInput.GetCoreData();
                };
            }
            else if (IsEnum(cfgNode.type))
            {
                EnumInput enumInput = CreateEnumInput();
                listInputFields.Add(enumInput);
                enumInput.fieldName.text = cfgNode.type.Name;
                enumInput.ParseValue(cfgNode.value, cfgNode.type);

                enumInput.ValidateAction = () => {
                    cfgNode.value = enumInput.GetCoreData();
                };
            }
            else if (IsContainer(type))
            {
                bool isList = IsContainerAList(type);
                if (isList)
                {
                    // No FieldInfo is passed, so the validate action replaces node.value with the
                    // list or dictionary.
                    CreateListInput(type, typeValue, cfgNode);
                }
                else
                {
                    CreateDicInput(type, typeValue, cfgNode);
                }
            }
        }
    }

    /// <summary>
    /// Edits a copy of the entries as parallel key and value lists, and rebuilds the dictionary
    /// only on Validate; a null value starts as a new empty dictionary.
    /// </summary>
    void CreateDicInput(Type dicType, object dicValue, CfgNode node, FieldInfo fieldInfo = null)
    {
        IDictionary iDic = dicValue as IDictionary;
        if (iDic == null)
        {
            iDic = Activator.CreateInstance(dicType) as IDictionary;
        }
        // Keys and values are copied into two parallel lists in enumeration order, so row i edits
        // listKeyIns[i] and listValIns[i], and nothing reaches the dictionary until the validate
        // action rebuilds it.
        ICollection keys = iDic.Keys;

        List<DicItem> listDicItem = new List<DicItem>();

        ListInput listInput = CreateList();
        listInputFields.Add(listInput);

        // Argument 0 of Dictionary<TKey, TValue> is the key type and 1 the value type; only new
        // rows use them, while an existing row's editor uses its entry's runtime type.
        Type keyType = dicType.GetGenericArguments()[0];
        Type valueType = dicType.GetGenericArguments()[1];

        List<object> listKeyIns = new List<object>();
        List<object> listValIns = new List<object>();

        foreach(var key in keys)
        {
            listKeyIns.Add(key);
            listValIns.Add(iDic[key]);
        }

        for (int i = 0; i < keys.Count; i++)
        {
            DicItem item = CreateDicItem(listInput);
            listDicItem.Add(item);

            SetLogicForDicItemInList(item, i, listKeyIns, listValIns, listDicItem);
        }

        string fieldName = fieldInfo != null ? fieldInfo.Name : dicType.Name;
        listInput.fieldName.text = fieldName;
        listInput.btnAdd.onClick.RemoveAllListeners();

        listInput.btnAdd.onClick.AddListener(() => {
            DicItem item = CreateDicItem(listInput);
            listDicItem.Add(item);

            // New keys are default instances (an empty string for string); the Add in the validate
            // action throws on duplicate keys, e.g. two rows both left at 0.
            object keyIns = keyType == typeof(string) ? string.Empty : Activator.CreateInstance(keyType);
            object valueIns = valueType == typeof(string) ? string.Empty : Activator.CreateInstance(valueType);
            listKeyIns.Add(keyIns);
            listValIns.Add(valueIns);

            // Count - 1 is the new row's index in both parallel lists; with 3 entries the new row
            // is index 3, labelled 4.
            SetLogicForDicItemInList(item, listKeyIns.Count - 1, listKeyIns, listValIns, listDicItem);
        });

        // The same dictionary instance is cleared and refilled, so every holder sees the rebuilt
        // content; if an Add throws, the entries before it are already in and the rest are lost.
        listInput.validateAction = () => {
            iDic.Clear();
            for(int i = 0; i < listKeyIns.Count; i++)
            {
                iDic.Add(listKeyIns[i], listValIns[i]);
            }

            if (fieldInfo != null)
            {
                fieldInfo.SetValue(node.value, iDic);
            } else
            {
                node.value = iDic;
            }
        };
    }

    void CreateListInput(Type typeOfList, object valueOfList, CfgNode node, FieldInfo fieldInfo = null)
    {
        // Unlike the dictionary, the list is edited live: adding, removing and write-backs change
        // iList at once, and Validate only assigns it to the field or node.
        IList iList = valueOfList as IList;
        if (iList == null)
        {
            iList = Activator.CreateInstance(typeOfList) as IList;
        }
        List<ListInputItem> listItem = new List<ListInputItem>();

        ListInput listInput = CreateList();
        listInputFields.Add(listInput);
        // The single generic argument of List<T>, T.
        Type itemType = GetItemTypeOfList(typeOfList);

        for (int i = 0; i < iList.Count; i++)
        {
            ListInputItem item = CreateItemList(listInput);
            listItem.Add(item);

            SetLogicForItemInList(item, i, itemType, iList[i], iList, listItem);
        }

        string fieldName = fieldInfo != null ? fieldInfo.Name : typeOfList.Name;
        listInput.fieldName.text = fieldName;
        listInput.btnAdd.onClick.RemoveAllListeners();

        listInput.btnAdd.onClick.AddListener(() => {
            ListInputItem item = CreateItemList(listInput);
            listItem.Add(item);

            // Needs a parameterless constructor; a string item starts empty, as it has none.
            object newItemObj = itemType == typeof(string) ? string.Empty : Activator.CreateInstance(itemType);
            iList.Add(newItemObj);

            // listItem.Count - 1 equals the new item's index in iList because both lists grow
            // together.
            SetLogicForItemInList(item, listItem.Count - 1, itemType, newItemObj, iList, listItem);
        });

        listInput.validateAction = () => {
            if (fieldInfo != null)
            {
                fieldInfo.SetValue(node.value, iList);
            } else
            {
                node.value = iList;
            }
        };
    }

    /// <summary>
    /// Anything that is not primitive, an enum or a class counts as a struct, such as Vector3;
    /// interfaces are not classes either, so they count too.
    /// </summary>
    bool IsNodeAStruct (Type type)
    {
        bool isStruct = true;

        if (type.IsPrimitive)
        {
            return false;
        }

        if (type.IsEnum)
        {
            return false;
        }

        if (type.IsClass)
        {
            return false;
        }

        return isStruct;
    }

    ObjInput CreateObjInput()
    {
        ObjInput objInput = (Instantiate(resObjInput) as GameObject).GetComponent<ObjInput>();
        Utils.SetParent(objInput.transform, container);        
        return objInput;
    }

    /// <summary>
    /// Matches by name only, without checking the field's type.
    /// </summary>
    bool IsSupportField(FieldInfo fieldInfo)
    {
		if (fieldInfo.Name == "x" ||
		    fieldInfo.Name == "y" ||
		    fieldInfo.Name == "z") {
			return true;
		}
        return false;
    }

    bool IsNeedToListField(Type type)
    {
        if (IsPrimative(type) || IsEnum(type) || IsContainer(type))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only validates; closing the panel and copying results back are done by the listener the
    /// opener adds to btnOK.
    /// </summary>
    void OnClickOK()
    {
        Validate();
    }

    /// <summary>
    /// Wires one row; the handlers capture idx, itemValue and the shared lists, so rows must be
    /// rewired whenever the indices shift, and a row with idx 0 shows "1".
    /// </summary>
    void SetLogicForItemInList(ListInputItem item, int idx, Type itemType, object itemValue, IList ilist, List<ListInputItem> listItem)
    {
        item.label.text = (idx + 1) + string.Empty;

        // Old listeners are removed first, so rewiring leaves no handler with a stale index.
        item.btnEdit.onClick.RemoveAllListeners();
        item.btnEdit.onClick.AddListener(() => {
            // Edits itemValue as captured when this row was wired; the rewiring after each OK
            // gives the next edit the written-back value.
            CfgNode node = new CfgNode(itemType, itemValue);
            NodeContainer nodeContainer = (Instantiate(resNodeContainer) as GameObject).GetComponent<NodeContainer>();

            Utils.SetParentRecTransformIntact(nodeContainer.transform, ConfigSceneView.Ins.detailPanel.transform);
            nodeContainer.ContainNode(node, outmost: false, showAdd: true);

            nodeContainer.btnOK.onClick.AddListener(() => {
                nodeContainer.Validate();
                // The sub-editor works on a boxed copy of a value type or replaces a string, so the
                // result must be written back into the list; other reference types were edited in place.
                if (itemType.IsValueType || itemType == typeof(string))
                {
                    ilist[idx] = node.value;
                }

                ReUpdateLogicForAllItem(ilist, listItem, itemType);

                GameObject.Destroy(nodeContainer.gameObject);
            });
        });

        item.btnRemove.onClick.RemoveAllListeners();
        item.btnRemove.onClick.AddListener(() => {
            // Removes the row and its item at idx, then rewires every remaining row; removing
            // index 1 of [a, b, c] relabels c as 2 and its handlers now use index 1.
            listItem.RemoveAt(idx);
            ilist.RemoveAt(idx);

            ReUpdateLogicForAllItem(ilist, listItem, itemType);

            Destroy(item.gameObject);
        });
    }

    void SetLogicForDicItemInList(DicItem dicItem, int idx, List<object> listKeyIns, List<object> listValueIns, List<DicItem> listDicItem)
    {
        dicItem.label.text = (idx + 1) + string.Empty;

        dicItem.btnKey.onClick.RemoveAllListeners();
        dicItem.btnKey.onClick.AddListener(() => {
            // Reads listKeyIns[idx] at click time, unlike list rows, so an edit needs no rewiring;
            // GetType needs the entry to be non-null.
            CfgNode node = new CfgNode(listKeyIns[idx].GetType(), listKeyIns[idx]);
            NodeContainer nodeContainer = (Instantiate(resNodeContainer) as GameObject).GetComponent<NodeContainer>();

            Utils.SetParentRecTransformIntact(nodeContainer.transform, ConfigSceneView.Ins.detailPanel.transform);
            nodeContainer.ContainNode(node, outmost: false, showAdd: true);

            nodeContainer.btnOK.onClick.AddListener(() => {
                nodeContainer.Validate();
                // Same write-back rule as list items, judged by the current key's runtime type.
                if (listKeyIns[idx].GetType().IsValueType || listKeyIns[idx] is string)
                {
                    listKeyIns[idx] = node.value;
                }
                GameObject.Destroy(nodeContainer.gameObject);
            });
        });

        dicItem.btnValue.onClick.RemoveAllListeners();
        dicItem.btnValue.onClick.AddListener(() => {
            CfgNode node = new CfgNode(listValueIns[idx].GetType(), listValueIns[idx]);
            NodeContainer nodeContainer = (Instantiate(resNodeContainer) as GameObject).GetComponent<NodeContainer>();

            Utils.SetParentRecTransformIntact(nodeContainer.transform, ConfigSceneView.Ins.detailPanel.transform);
            nodeContainer.ContainNode(node, outmost: false, showAdd: true);

            nodeContainer.btnOK.onClick.AddListener(() => {
                nodeContainer.Validate();
                if (listValueIns[idx].GetType().IsValueType || listValueIns[idx] is string)
                {
                    listValueIns[idx] = node.value;
                }

                GameObject.Destroy(nodeContainer.gameObject);
            });
        });

        dicItem.btnRemove.onClick.RemoveAllListeners();
        dicItem.btnRemove.onClick.AddListener(() => {
            // As with list items, the other rows are renumbered so their captured idx keeps
            // matching the shortened lists.
            listDicItem.RemoveAt(idx);
            listKeyIns.RemoveAt(idx);
            listValueIns.RemoveAt(idx);
            for (int i = 0; i < listDicItem.Count; i++)
            {
                SetLogicForDicItemInList(listDicItem[i], i, listKeyIns, listValueIns, listDicItem);
            }

            Destroy(dicItem.gameObject);
        });
    }

    /// <summary>
    /// Rewires row i with iList[i]; it indexes listItem by iList's count, so both must have the
    /// same length.
    /// </summary>
    void ReUpdateLogicForAllItem (IList iList, List<ListInputItem> listItem, Type itemType)
    {
        for (int i = 0; i < iList.Count; i++)
        {
            ListInputItem item = listItem[i];
            SetLogicForItemInList(item, i, itemType, iList[i], iList, listItem);
        }
    }

    EnumInput CreateEnumInput()
    {
        EnumInput enumInput = (Instantiate(resEnumInput) as GameObject).GetComponent<EnumInput>();
        Utils.SetParent(enumInput.transform, container);
        return enumInput;
    }

    /// <summary>
    /// Runs every validate action in creation order; edits made in a nested sub-panel only count
    /// here once that sub-panel's OK has been clicked.
    /// </summary>
    public void Validate ()
    {
        foreach(IInputField inputField in listInputFields)
        {
            inputField.ValidateData();
        }
    }

    PrimativeInput CreatePrimative ()
    {
        PrimativeInput primativeInput = (Instantiate(resPrimativeInput) as GameObject).GetComponent<PrimativeInput>();
        Utils.SetParent(primativeInput.transform, container);
        return primativeInput;
    }

    BooleanInput CreateBoolInput()
    {
        BooleanInput boolInput = (Instantiate(resBooleanInput) as GameObject).GetComponent<BooleanInput>();
        Utils.SetParent(boolInput.transform, container);
        return boolInput;
    }

    ListInput CreateList()
    {
        ListInput listInput = (Instantiate(resListInput) as GameObject).GetComponent<ListInput>();
        Utils.SetParentRecTransformIntact(listInput.transform, container);
        return listInput;
    }

    ListInputItem CreateItemList(ListInput listInput)
    {
        ListInputItem listInputItem = (Instantiate(resListInputItem) as GameObject).GetComponent<ListInputItem>();
        Utils.SetParent(listInputItem.transform, listInput.container);
        return listInputItem;
    }

    DicItem CreateDicItem(ListInput listInput)
    {
        DicItem dicItem = (Instantiate(resDicItem) as GameObject).GetComponent<DicItem>();
        Utils.SetParentRecTransformIntact(dicItem.transform, listInput.container);
        return dicItem;
    }
    
    /// <summary>
    /// Returns the first generic argument, such as int for List&lt;int&gt;; callers only pass types
    /// IsContainer accepted.
    /// </summary>
    Type GetItemTypeOfList(Type type)
    {
        return type.GetGenericArguments()[0];
    }

    /// <summary>
    /// Only these four count; bool has its own widget, and other numeric types such as double or
    /// short fall through to the object branches.
    /// </summary>
    bool IsPrimative (Type t)
    {
        if (t == typeof(int) ||
            t == typeof(float) ||
            t == typeof(string) ||
            t == typeof(long))
        {
            return true;
        }
        return false;
    }
    
    bool IsEnum (Type t)
    {
        return t.IsEnum;
    }

    /// <summary>
    /// Only exact List&lt;T&gt; and Dictionary&lt;TKey, TValue&gt; qualify; arrays, other
    /// collections and non-generic subclasses do not.
    /// </summary>
    public bool IsContainer (Type t)
    {
        bool isGeneric = t.IsGenericType;
        if (isGeneric)
        {
            Type definition = t.GetGenericTypeDefinition();
            if (definition == typeof(List<>) || definition == typeof(Dictionary<,>))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// GetGenericTypeDefinition needs a generic type, and callers check IsContainer first, so false
    /// here means a Dictionary.
    /// </summary>
    public bool IsContainerAList (Type t)
    {
        Type definition = t.GetGenericTypeDefinition();
        return definition == typeof(List<>);
    }

    /// <summary>
    /// ShowOK, ShowUpdate and ShowAdd each set all four buttons, so the last one called decides
    /// what shows.
    /// </summary>
    public void ShowOK ()
    {
        btnOK.gameObject.SetActive(true);
        btnAdd.gameObject.SetActive(false);
        btnUpdate.gameObject.SetActive(false);
        btnDelete.gameObject.SetActive(false);
    }

    public void ShowUpdate ()
    {
        btnOK.gameObject.SetActive(false);
        btnAdd.gameObject.SetActive(false);
        btnUpdate.gameObject.SetActive(true);
        btnDelete.gameObject.SetActive(true);
    }

    public void ShowAdd ()
    {
        btnOK.gameObject.SetActive(false);
        btnAdd.gameObject.SetActive(true);
        btnUpdate.gameObject.SetActive(false);
        btnDelete.gameObject.SetActive(false);
    }
    
}
