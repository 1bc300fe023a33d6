/*
 * Highlights a detected object by giving its renderers copies of a highlight material, remembering
 * their earlier shared materials so they can be put back. Each detection event first restores the
 * old highlight when the target changed or vanished, then highlights the new master transform if
 * its layer and override allow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HLCrl : MonoBehaviour
{
	#region variable and properties

	public Material HLMaterial;
	public Material HLMaterialTX;
	public LayerMask layerMask;

	private List<Renderer> prevRS = new List<Renderer>();
	private List<List<Material>> prevObjMats = new List<List<Material>>();
	Transform curHLMTF;

	#endregion


	#region Unity's methods

	void Start()
	{
		// A null payload on this event means nothing is detected, which clears the current
		// highlight.
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnDetectedTransform.ToString(), OnDetectedTransform, gameObject);
	}

	void OnDetectedTransform(object obj)
	{
		Transform tp = null;

		if (obj != null)
		{
			var tf = Parser.GetOnDectectedTransform(obj);
			tp = GameUtil.Ins.GetMasterTF(tf.collider.transform);
		}

		if (curHLMTF != null)
		{
			if (tp != null)
			{
				if (tp != curHLMTF)
				{
					RestorePrevMat();
				}
			}
			else
			{
				RestorePrevMat();
			}
		}


		// Returning for the current target stops highlight materials from being saved as its
		// originals.
		if (tp == null 
		    || tp == curHLMTF)
		{
			return;
		}

		// kiem tra co thuoc layerMask khong
		if (!layerMask.ContainLayer(tp.gameObject.layer))
		{
			return;
		}

		// kiem tra co can phai highlight hay khong
		var hlOR = tp.GetComponentInChildren<HLOverride>();
		if (hlOR != null && !hlOR.enableHL)
		{
			return;
		}

		// lay cac Renderer
		curHLMTF = tp;

		Renderer[] lsSMR = null;
		if (hlOR != null)
		{
			lsSMR = hlOR.listRenderer;
		}
		else
		{
			lsSMR = tp.GetComponentsInChildren<Renderer>();
		}

		for(int i = 0; i < lsSMR.Length; i++)
		{
			// Renderers on particle system objects keep their materials and are not recorded.
			if (lsSMR[i].transform.GetComponent<ParticleSystem>() != null)
			{
				continue;
			}

			var curPrevMat = new List<Material>(lsSMR[i].sharedMaterials);
			prevRS.Add(lsSMR[i]);
			// prevRS and prevObjMats stay parallel: entry i of each belongs to the same renderer.
			prevObjMats.Add(curPrevMat);

			var curHLMaterial = HLMaterial;
			if (hlOR != null && hlOR.IsTxHL(lsSMR[i]))
			{
				curHLMaterial = HLMaterialTX;
			}
			
			var lsCurSMRMat = new Material[curPrevMat.Count];
			for(int j = 0; j < lsCurSMRMat.Length; j++)
			{
				// Each slot gets a fresh copy, carrying over the original main texture when that
				// material has one.
				lsCurSMRMat[j] = new Material(curHLMaterial);
				if (curPrevMat[j].HasProperty("_MainTex"))
				{
					lsCurSMRMat[j].SetTexture("_MainTex", curPrevMat[j].GetTexture("_MainTex"));
				}
			}

			lsSMR[i].materials = lsCurSMRMat;
		}
	}

	void RestorePrevMat()
	{
		for(int i = 0; i < prevRS.Count; i++)
		{
			// A destroyed renderer is skipped; the later entries are still restored.
			if (prevRS[i] == null)
			{
				continue;
			}

			prevRS[i].sharedMaterials = prevObjMats[i].ToArray();
		}

		prevRS.Clear();
		prevObjMats.Clear();
		curHLMTF = null;
	}

	
    #endregion
}
