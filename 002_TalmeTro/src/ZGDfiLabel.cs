using FlyingText3D;
using System;
using UnityEngine;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

public class ZGDfiLabel : MonoBehaviour
{
    #region Editor properties
    /// Set to true if you want to get the font size from localization values and not from the specific control value.
    public bool isLocalizationFontSize = true;
    /// Size of the text in EM. It is defined as number of vertical "lines" that fit into 1 EM.
    /// This value is multiplied by 2 when the actual rendering takes place on the unity side. There is no official
    /// explanation why this is so. I just discovered that this way tested text is equal in size on the unity side and
    /// on the indesign.
    public float fontSize;
    /// We could just set the name of the textAsset as the font name to be used for building this text.
    /// This field is available in the unity editor
    public TextAsset textAsset;
    /// Text itself
    [SerializeField]
    private string _text = "Text";

    /// This field is just for visibility in the inspector. It should not be set manually.
    [SerializeField, HideInInspector]
    private string _textKey = String.Empty;
    /// Justification for this text label
    public Justify justification;
    /// Relates to NGUI 3.0 in case we want to use new anchor system
    public TextAnchor textAnchor = TextAnchor.MiddleCenter;
    /// Letter spacing (relates to building mesh)
    public float letterSpacing = 1f;
    /// Line spacing (relates to building mesh)
    public float lineSpacing = 1f;
    /// Line width in EMs
    public float lineWidth = 1000f;

    /// Color of the text
    [SerializeField]
    private Color color = Color.white;
    #endregion

    #region mono
    /// Create mesh based on the set properties. Since we have this component on the live object
    /// we use it as is - live.
    public void Start()
    {
        // A set key wins over the serialized text; if the key is unknown the label is not rebuilt
        // and shows no mesh until text is set.
        if (!string.IsNullOrEmpty(_textKey))
        {
            if (ZLocUtility.HasString(_textKey))
            {
                if (isLocalizationFontSize && ZLocUtility.HasFontSize(_textKey))
                {
                    // The current size is passed as the fallback for GetFontSize.
                    fontSize = ZLocUtility.GetFontSize(_textKey, (int)fontSize);
                }
                var text = ZLocUtility.GetString(_textKey);
                // Texts with a "{0}" placeholder are left for the caller to fill, so unformatted
                // templates are never shown.
                if (!text.Contains("{0}"))
                    this.text = text;
            }
        }
        else
        {
            UpdateText();
        }
    }
    #endregion

    #region properties
    /// <summary>
    /// Every assignment rebuilds the whole mesh, even when the text is the same.
    /// </summary>
    public string text { get { return _text; } set { _text = value; UpdateText(); } }
    public string textKey { get { return _textKey; } set { _textKey = value; } }
    #endregion

    #region public methods
    /// DO NOT USE this method to update text!!! Use property text instead!!!
    public void UpdateText()
    {
        CreateText(text);
    }

    public void UpdateColor(Color color)
    {
        this.color = color;
        UpdateText();
    }

    /// Opacity is float from 0f to 1f
    public void UpdateColorAlpha(float opacity)
    {
        var colorCurrent = this.color;
        var color = new Color(colorCurrent.r, colorCurrent.g, colorCurrent.b, opacity);
        UpdateColor(color);
    }

    public void SetLocalizedText(ZGDfiLocalizedString localizedString)
    {
        if (isLocalizationFontSize)
        {
            // Must run before text is assigned, because that assignment builds the mesh with the
            // current fontSize.
            fontSize = ZLocUtility.Font(localizedString, fontSize);
        }
        _textKey = localizedString.stringId;
        text = localizedString.text;
    }
    #endregion

    #region private functions, utilities
    /// Create mesh text. First we generate temporary object with mesh text "on it". That temp object
    /// should not have set any custom renderers cause we take the default one e.g. MeshRenderer (check ZGDfiLabelUtility).
    /// Then we read properties (materials, mesh ...) to our object via GetComponent<..>.
    private void CreateText(string textLabel)
    {
        // Null is drawn as empty text, so the label is always rebuilt rather than left stale.
        if (textLabel == null)
        {
            textLabel = string.Empty;
        }
        textLabel = textLabel.Trim();
        // A literal backslash-n written in the inspector or localization data becomes a real line
        // break.
        textLabel = textLabel.Replace("\\n", "\n");

        GameObject go = ZGDfiLabelUtility.GetGoText(textLabel,
                                     textAsset,
                                     textAnchor,
                                     justification,
                                     letterSpacing,
                                     lineSpacing,
                                     lineWidth,
                                     fontSize,
                                     color);
        // The temporary object is hidden at once so it never shows while its mesh is being copied.
        go.SetActive(false);

        // The old mesh is destroyed before the new one is assigned, so every rebuild frees the
        // previous mesh.
        CleanUpLabel();

        MeshFilter goMeshFilter = go.GetComponent<MeshFilter>();
        MeshFilter meshFilterThis = gameObject.GetComponent<MeshFilter>();
        MeshFilter meshFilter =
            meshFilterThis == null
            ? gameObject.AddComponent<MeshFilter>()
            : meshFilterThis;
        // The mesh itself is shared, not copied; destroying the temporary object below leaves it
        // in use here.
        meshFilter.sharedMesh = goMeshFilter.sharedMesh;

        MeshRenderer goRenderer = go.GetComponent<MeshRenderer>();
        MeshRenderer rendererThis = gameObject.GetComponent<MeshRenderer>();
        MeshRenderer renderer =
            rendererThis == null
            ? gameObject.AddComponent<MeshRenderer>()
            : rendererThis;
        renderer.sharedMaterials = goRenderer.sharedMaterials;
        // Set after sharedMaterials so the first material matches the generated one.
        renderer.sharedMaterial = goRenderer.sharedMaterial;
        renderer.castShadows = false;
        renderer.receiveShadows = false;
        renderer.useLightProbes = false;

        // TextObjectData is added once and kept across rebuilds.
        if (gameObject.GetComponent<TextObjectData>() == null)
        {
            gameObject.AddComponent<TextObjectData>();
        }

        // DestroyImmediate in the editor, where deferred Destroy is not run outside play mode;
        // true also allows destroying asset objects.
        if (Application.isEditor)
        {
            DestroyImmediate(go, true);
        }
        else
        {
            Destroy(go);
        }
    }

    /// we need to destroy the mesh because it is stored as asset in AssetDatabase
    private void CleanUpLabel()
    {
        MeshFilter goMeshFilter = gameObject.GetComponent<MeshFilter>();

        if (goMeshFilter != null)
            if (Application.isEditor)
                DestroyImmediate(goMeshFilter.sharedMesh, true);
            else
                Destroy(goMeshFilter.sharedMesh);
    }

    /// check if this object is one of prefabs
    private bool isPrefab()
    {
        return transform.parent == null;
    }
    #endregion
}

/// <summary>
/// Drives the single shared FlyingText generator; settings are pushed only when they differ so it
/// is re-initialized only when needed.
/// </summary>
internal static class ZGDfiLabelUtility
{
    private const float _fontSizeEmPerUnityEm = 2f;
    private static FlyingText _flyingText = null;

    public static GameObject GetGoText(string textLabel,
                                       TextAsset textAsset,
                                       TextAnchor textAnchor,
                                       Justify justification,
                                       float letterSpacing,
                                       float lineSpacing,
                                       float lineWidth,
                                       float fontSizeEm,
                                       Color color)
    {
        if (textLabel == null)
        {
            textLabel = string.Empty;
        }
        TryInitGoFlyingText();

        // Collects whether any setting changed, so several changes cause one Initialize rather
        // than one each.
        bool shouldBeInitialized = false;
        TryInitFont(textAsset, ref shouldBeInitialized, textLabel);
        TryInitTextAnchor(textAnchor, ref shouldBeInitialized);
        TryInitJustification(justification, ref shouldBeInitialized);
        TryInitLetterSpacing(letterSpacing, ref shouldBeInitialized);
        TryInitLineSpacing(lineSpacing, ref shouldBeInitialized);
        TryInitLineWidth(lineWidth, ref shouldBeInitialized);
        TryInitColor(color, ref shouldBeInitialized);
        if (shouldBeInitialized)
        {
            FlyingText.instance.Initialize();
        }

        GameObject go =
            FlyingText.GetObject(textLabel,
                                 FlyingText.defaultMaterial,
                                 null,
                                 GetFontSizeUnityEm(fontSizeEm),
                                 FlyingText.defaultDepth,
                                 FlyingText.defaultResolution);

        return go;
    }

    private static void TryInitGoFlyingText()
    {
        if (_flyingText == null)
        {
            // Reuses a generator left from an earlier scene before loading a new one, so only one
            // exists.
            GameObject existing = GameObject.Find("!flying_text_3d_generator(Clone)");
            if (existing != null)
            {
                _flyingText = existing.GetComponent<FlyingText>();
            }
            else
            {
                var generatorPrefab = Resources.Load("!flying_text_3d_generator");
                var generator = (GameObject)GameObject.Instantiate(generatorPrefab);
                // Kept across scene loads so _flyingText stays valid.
                GameObject.DontDestroyOnLoad(generator);
                _flyingText = generator.GetComponent<FlyingText>();
            }
        }
    }

    private static void TryInitFont(TextAsset textAsset, ref bool shouldBeInitialized, string textLabel)
    {
        if (textAsset != null)
        {
            FontData fontData = new FontData();
            fontData.ttfFile = textAsset;
            fontData.fontName = textAsset.name;
            // m_fontData must be set up before searching it, so an uninitialized generator is
            // initialized first.
            if (!FlyingText.isInitialized)
            {
                FlyingText.instance.Initialize();
            }
            int index =
                FlyingText.instance.m_fontData.FindIndex(item => item.fontName.ToLower() == fontData.fontName.ToLower());
            if (index != -1)
            {
                if (FlyingText.instance.m_defaultFont != index)
                {
                    FlyingText.instance.m_defaultFont = index;
                    shouldBeInitialized = true;
                }
            }
            else
            {
                FlyingText.instance.m_fontData.Add(fontData);
                FlyingText.instance.m_defaultFont = FlyingText.instance.m_fontData.Count - 1;
                shouldBeInitialized = true;
            }
        }
        else
        {
            // With no text asset the generator keeps whichever font the last label selected.
            JalriNor.ZDebug.Warning(false, "Label '{0}' font is not initialized. Default font is used!", textLabel);
        }
    }

    private static void TryInitTextAnchor(TextAnchor textAnchor, ref bool shouldBeInitialized)
    {
        if (FlyingText.instance.m_anchor != textAnchor)
        {
            FlyingText.instance.m_anchor = textAnchor;
            shouldBeInitialized = true;
        }
    }

    private static void TryInitJustification(Justify justification, ref bool shouldBeInitialized)
    {
        if (FlyingText.instance.m_defaultJustification != justification)
        {
            FlyingText.instance.m_defaultJustification = justification;
            shouldBeInitialized = true;
        }
    }

    private static void TryInitLetterSpacing(float letterSpacing, ref bool shouldBeInitialized)
    {
        if (FlyingText.instance.m_defaultLetterSpacing != letterSpacing)
        {
            FlyingText.instance.m_defaultLetterSpacing = letterSpacing;
            shouldBeInitialized = true;
        }
    }

    private static void TryInitLineSpacing(float lineSpacing, ref bool shouldBeInitialized)
    {
        if (FlyingText.instance.m_defaultLineSpacing != lineSpacing)
        {
            FlyingText.instance.m_defaultLineSpacing = lineSpacing;
            shouldBeInitialized = true;
        }
    }

    private static void TryInitLineWidth(float lineWidth, ref bool shouldBeInitialized)
    {
        if (FlyingText.instance.m_defaultLineWidth != lineWidth)
        {
            FlyingText.instance.m_defaultLineWidth = lineWidth;
            shouldBeInitialized = true;
        }
    }

    private static void TryInitColor(Color color, ref bool shouldBeInitialized)
    {
        if (FlyingText.instance.m_defaultColor != color)
        {
            FlyingText.instance.m_defaultColor = color;
            shouldBeInitialized = true;
        }
    }

    private static float GetFontSizeUnityEm(float fontSizeEm)
    {
        return fontSizeEm / _fontSizeEmPerUnityEm;
    }
}
