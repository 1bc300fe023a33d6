/*
 * Shows damage by switching this object's non-particle renderers to a tint shader and setting
 * their green and blue to the given value. The original shaders are recorded per renderer on the
 * first non-zero call and restored when the value returns to zero. init and howBadIsDmg together
 * skip repeated shader swaps and colour sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class Damagable : MonoBehaviour
{
    Shader dmgShader;

    Dictionary<Renderer, Shader> dicOriginalShaders = new Dictionary<Renderer, Shader>();
    List<Renderer> listRenderers;
    
    bool init;

    float howBadIsDmg = -1;

    void Start()
    {
        if (dmgShader == null)
        {
            dmgShader = Resources.Load("Shader/Diffuse_ColorTint") as Shader;

            if (dmgShader == null)
            {
                MDebug.Ins.Log("can not find shader");
            }
        }
    }

    public List<Renderer> ListRenderers
    {
        get
        {
            if (listRenderers == null)
            {
                // Built lazily, once: renderers on objects that also carry a ParticleSystem are
                // removed, walking backwards so that RemoveAt keeps the unvisited indices valid.
                // Renderers added after the first access are not picked up.
                listRenderers = new List<Renderer>(gameObject.GetComponentsInChildren<Renderer>());
                if (listRenderers.Count > 0)
                    for (int i = listRenderers.Count - 1; i >= 0; i--)
                    {
                        Renderer r = listRenderers[i]; 
                        if (r.gameObject.GetComponent<ParticleSystem>() != null)
                            listRenderers.RemoveAt(i);
                    }     
            }
            return listRenderers;
        }
    }
    public void RenderDamage(float howBad)
    {
        // Zero restores the shaders; any other value becomes green and blue with red kept at 1, so
        // 1 leaves the tint white and 0.3 gives a strong red.
        if (howBad==0)
        {
            RollBackShader();
            init = false;
        }
        else
        {
            // cache to avoid unnecessary rerender
            if (howBadIsDmg != howBad)
            {
                if (!init)
                {
                    SetShader(dmgShader);
                    init = true;
                }
                SetColor(howBad);
            }
            
        }
        howBadIsDmg = howBad;
    }

    protected void SetShader(Shader shaderToSet)
    {
        // Cleared first so each swap records fresh originals; otherwise Add would throw on a
        // renderer that is already present.
        dicOriginalShaders.Clear();
        foreach (Renderer render in ListRenderers)
        {
            dicOriginalShaders.Add(render, render.material.shader);
            render.material.shader = shaderToSet;
        }
    }

    protected void RollBackShader()
    {
        foreach (var entry in dicOriginalShaders)
        {
            entry.Key.material.shader = entry.Value;
        }
    }

    protected void SetColor(float redVal)
    {
        Color col = Color.white;
        col.b= col.g = redVal;
        foreach (Renderer render in ListRenderers)
        {
            render.material.SetColor("_Color",col);
        }
    }

    public bool IsDamaged()
    {
        return howBadIsDmg > 0;
    }
}
