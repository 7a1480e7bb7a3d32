using System;
using System.Collections.Generic;
using UnityEngine;
using AllIn1SpriteShader;
using System.Linq;
using UnityEngine.UI;

using DG.Tweening;
using UnityEngine.Rendering;


#if UNITY_EDITOR
using UnityEditor;
#endif

public class WorldObject : MonoBehaviour
{
    const string WORLD_OBJECT_SORTING_LAYER = "WorldObjects";
    const string PARTICLE_SORTING_LAYER = "GameParticles";
    const string PARTICLE_DRAW_ON_TOP_SORTING_LAYER = "GameParticles_DrawOnTop";
    static int worldObjectCount;

    int worldObjectIndex = -1;
    public List<DrawOnTopChild> DrawOnTopChildrenRenderers = new List<DrawOnTopChild>();

    [Header("World Object")]
    public bool IsUIObject;

    public List<SpriteRenderer> IgnoredChildrenSpriteRenderers = new List<SpriteRenderer>();
    
    bool isParticle;

    bool isDrawOnTop;

    public bool IsParticle;

    [NonSerialized]
    public string OverridenLayerName = "";

    protected bool sortingOrderInitialised => defaultSpriteRenderer.sortingOrder > 0;

    protected string currentLayerName
    {
        get
        {
            if (!string.IsNullOrEmpty(OverridenLayerName))
            {
                return OverridenLayerName;
            }

            if (isParticle)
            {
                if (isDrawOnTop)
                {
                    return PARTICLE_DRAW_ON_TOP_SORTING_LAYER;
                }
                else
                {
                    return PARTICLE_SORTING_LAYER;
                }
            }

            return WORLD_OBJECT_SORTING_LAYER;
        }
    }

    protected virtual bool canChangeSortingLayer => true;

    protected virtual string UniqueID => "WorldObject";

    protected virtual bool combineChildSpriteRenderers => true;
    
    protected List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

    protected SpriteRenderer defaultSpriteRenderer;

    protected AllIn1SpriteShader.AllIn1Shader allIn1Shader;

    protected AllIn1ShaderData allIn1ShaderData;

    protected ShaderManager shaderManager;

    Image uiImage;

    protected virtual void Awake()
    {
        shaderManager = Manager.Get<ShaderManager>();

        worldObjectCount++;
        worldObjectIndex = worldObjectCount;

        if (IsUIObject)
        {
            uiImage = GetComponent<Image>();
        }

        if (combineChildSpriteRenderers)
        {
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>().ToList();

            for (int i = 0; i < IgnoredChildrenSpriteRenderers.Count; i++)
            {
                spriteRenderers.Remove(IgnoredChildrenSpriteRenderers[i]);
            }

            SwitchAllRenderersToCurrentLayer();
        }
        else
        {
            defaultSpriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (defaultSpriteRenderer != null || uiImage != null)
        {
            Material material;

            if (IsUIObject)
            {
                material = uiImage.material;
            }
            else
            {
                material = defaultSpriteRenderer.material;
            }

            allIn1ShaderData = new AllIn1ShaderData(UniqueID, material, new List<ShaderKeyword>(), 
                Color.white, Color.white, 0);

            allIn1Shader = gameObject.GetComponent<AllIn1Shader>();

            if (allIn1Shader != null)
                RefreshShaderMaterial();
        }

        if (IsParticle)
        {
            SetParticleStatus(true);
        }
    }

    public virtual void SetColor(Color color)
    {
        for (int i = 0; i < spriteRenderers.Count; i++)
        {
            if(spriteRenderers[i] == null)
            {
                continue;
            }

            spriteRenderers[i].color = color;
        }
    }

    public void SetMainColor(Color color)
    {
        defaultSpriteRenderer.color = color;
    }

    public Color GetMainColor()
    {
        if (defaultSpriteRenderer != null)
        {
            return defaultSpriteRenderer.color;
        }

        return Color.black;
    }

    void RefreshShaderMaterial()
    {
        if (allIn1Shader == null)
        {
            Debug.LogError("Cannot refresh shader material for object without All In 1 Shader component.");
            return;
        }

        Material shader_material = shaderManager.GetMaterialForShaderData(allIn1ShaderData);

        if (IsUIObject)
        {
            uiImage.material = shader_material;
        }
        else
        {
            defaultSpriteRenderer.sharedMaterial = shader_material;
        }

        allIn1Shader.currMaterial = shader_material;
        allIn1Shader.ApplyMaterialToHierarchy();
    }

    public void ApplyGlowColour(Color color, int intensity = 3)
    {
        if (allIn1Shader == null)
        {
            Debug.LogError("Cannot apply shader change to object without All In 1 Shader component.");
            return;
        }

        allIn1ShaderData.GlowColor = color;
        allIn1ShaderData.GlowIntensity = intensity;

        allIn1ShaderData.AddShaderKeyword(ShaderKeyword.GlowOn);

        RefreshShaderMaterial();
    }

    public void RemoveGlowColour()
    {
        if (allIn1Shader == null)
        {
            Debug.LogError("Cannot apply shader change to object without All In 1 Shader component.");
            return;
        }

        allIn1ShaderData.RemoveShaderKeyword(ShaderKeyword.GlowOn);

        RefreshShaderMaterial();
    }

    public void SetDrawOnTopParticle()
    {
        isParticle = true;
        isDrawOnTop = true;
        SwitchAllRenderersToCurrentLayer();
    }

    public virtual void SetSprite(Sprite sprite, float original_scale_ratio = -1)
    {
        if (defaultSpriteRenderer == null)
        {
            return;
        }

        defaultSpriteRenderer.sprite = sprite;
    }

    public void ApplyRecolour(Color color)
    {
        if (allIn1Shader == null)
        {
            Debug.LogError("Cannot apply shader change to object without All In 1 Shader component.");
            return;
        }

        allIn1ShaderData.RecolourColor = color;

        allIn1ShaderData.AddShaderKeyword(ShaderKeyword.ColorChange);

        RefreshShaderMaterial();
    }

    public void SetHitEffectEnabledState(bool enable)
    {
        if (allIn1Shader == null)
        {
            Debug.LogError("Cannot apply shader change to object without All In 1 Shader component.");
            return;
        }

        if (enable)
        {
            allIn1ShaderData.AddShaderKeyword(ShaderKeyword.HitEffect);
        }
        else
        {
            allIn1ShaderData.RemoveShaderKeyword(ShaderKeyword.HitEffect);
        }

        RefreshShaderMaterial();
    }

    public void SetGhostEffectEnabledState(bool enable)
    {
        if (allIn1Shader == null)
        {
            Debug.LogError("Cannot apply shader change to object without All In 1 Shader component.");
            return;
        }

        if (enable)
        {
            allIn1ShaderData.AddShaderKeyword(ShaderKeyword.GhostOn);
        }
        else
        {
            allIn1ShaderData.RemoveShaderKeyword(ShaderKeyword.GhostOn);
        }

        RefreshShaderMaterial();
    }

    public void SetHologramEffectEnabledState(bool enable)
    {
        if (allIn1Shader == null)
        {
            Debug.LogError("Cannot apply shader change to object without All In 1 Shader component.");
            return;
        }

        if (enable)
        {
            allIn1ShaderData.AddShaderKeyword(ShaderKeyword.HologramOn);
        }
        else
        {
            allIn1ShaderData.RemoveShaderKeyword(ShaderKeyword.HologramOn);
        }

        RefreshShaderMaterial();
    }

    public void SetShineEffectEnabledState(bool enable)
    {
        if (allIn1Shader == null)
        {
            Debug.LogError("Cannot apply shader change to object without All In 1 Shader component.");
            return;
        }

        if (enable)
        {
            allIn1ShaderData.AddShaderKeyword(ShaderKeyword.ShineOn);
        }
        else
        {
            allIn1ShaderData.RemoveShaderKeyword(ShaderKeyword.ShineOn);
        }

        RefreshShaderMaterial();
    }

    void SwitchAllRenderersToCurrentLayer()
    {

        for (int i = 0; i < spriteRenderers.Count; i++)
        {
            SpriteRenderer spriteRenderer = spriteRenderers[i];

            SetSpriteRendererOrderAndLayer(spriteRenderer);

            if (i == 0)
            {
                defaultSpriteRenderer = spriteRenderer;
            }
        }
    }

    void SetSpriteRendererOrderAndLayer(SpriteRenderer renderer)
    {
        if(renderer == null)
        {
            return;
        }

        renderer.sortingOrder = GetOrderLayerFromPosition(defaultSpriteRenderer);

        renderer.sortingLayerName = currentLayerName;
    }

    public void SetParticleStatus(bool is_particle)
    {
        isParticle = is_particle;
        SwitchAllRenderersToCurrentLayer();
    }

    protected virtual void Update()
    {
        if (!canChangeSortingLayer)
        {
            return;
        }

        for (int i = 0; i < spriteRenderers.Count; i++)
        {
            SpriteRenderer spriteRenderer = spriteRenderers[i];

            if(spriteRenderer == null)
            {
                continue;
            }

            spriteRenderer.sortingOrder = GetOrderLayerFromPosition(spriteRenderer);
        }

        for (int i = 0; i < DrawOnTopChildrenRenderers.Count; i++)
        {
            DrawOnTopChild child = DrawOnTopChildrenRenderers[i];

            int sorting_order = defaultSpriteRenderer.sortingOrder + child.OrderOffset + 1;

            if (child.SpriteRenderer != null)
            {
                child.SpriteRenderer.gameObject.layer = defaultSpriteRenderer.gameObject.layer;
                child.SpriteRenderer.sortingOrder = sorting_order;
            }
            
            if (child.ParticleSystemRenderer != null)
            {
                child.ParticleSystemRenderer.gameObject.layer = defaultSpriteRenderer.gameObject.layer;
                child.ParticleSystemRenderer.sortingOrder = sorting_order;
            }
        }
    }

    public void HideAllSprites()
    {
        for (int i = 0; i < spriteRenderers.Count; i++)
        {
            spriteRenderers[i].enabled = false;
        }
    }

    public void ShowAllSprites()
    {
        for (int i = 0; i < spriteRenderers.Count; i++)
        {
            spriteRenderers[i].enabled = true;
        }
    }

    protected int GetOrderLayerFromPosition(SpriteRenderer renderer)
    {
        if(renderer == null)
        {
            return 0;
        }

        float bottom_height = renderer.transform.position.y - (renderer.bounds.size.y / 2f);

        return Mathf.RoundToInt((10f - bottom_height) / 0.001f);
    }

    protected void AddSpriteRendererForManagement(SpriteRenderer renderer)
    {
        spriteRenderers.Add(renderer);
        SetSpriteRendererOrderAndLayer(renderer);
    }

    [Serializable]
    public struct DrawOnTopChild
    {
        public SpriteRenderer SpriteRenderer;
        public ParticleSystemRenderer ParticleSystemRenderer;
        public int OrderOffset;
    }
}
