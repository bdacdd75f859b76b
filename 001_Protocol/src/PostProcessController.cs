/*
 * Renders the camera each frame into a temporary texture sized by the configured resolution ratio.
 * It then composites that texture to the screen by a path chosen from the quality level: a plain
 * blit at 0, a two-step down/up bloom above 2, and a one-texture bloom otherwise. Shader IDs and
 * both materials are loaded once into static Uniforms and shared. The last awakened instance is
 * kept statically, so the static lightness and saturation helpers can tween it. Update pushes both
 * values to global shader floats every frame.
 */
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PostProcessController : MonoBehaviour
{
    #region UNIFORM

    /// <summary>
    /// Filled once per process, guarded by initialized; later instances reuse the same materials
    /// and property IDs.
    /// </summary>
    private static class Uniforms
    {
        public static bool initialized;

        public static Material material;
        public static Material material16Taps;
        public static int BloomTex;
        public static int ScreenLightness;
        public static int ScreenSaturation;
        public static int SampleScale;
        public static int Threshold;
        public static int Params;
    }

    #endregion

    private const string POST_PROCESS_MATERIAL_PATH = "Source/ETC/PostProcess";
    private const string POST_PROCESS_16TAPS_MATERIAL_PATH = "Source/ETC/PostProcess_16Taps";

    [Zenject.Inject] private GlobalConfig _globalConfig;

    private float _screenLightness = 1;
    private float _screenSaturation = 1;

    private Camera _camera;
    private int _width;
    private int _height;

    private List<RenderTexture> _bloomUpRts = new List<RenderTexture>();
    private List<RenderTexture> _bloomDownRts = new List<RenderTexture>();

    private Stopwatch stopWatch = new Stopwatch();
    private double _renderStartAt;
    private float _renderAverageSec = 0;
    private int _renderSecCount = 0;

    private int _qualityLevel = 0;

    /// <summary>
    /// The most recently awakened controller. The static Tween and Set helpers act on it and do
    /// nothing while it is null or destroyed.
    /// </summary>
    private static PostProcessController _instance;

    private void Awake()
    {
        _camera = GetComponent<Camera>();
        _camera.depthTextureMode = DepthTextureMode.Depth;

        // The previous instance's coroutines are stopped before it is replaced as the static
        // target.
        if (_instance != null)
            _instance.StopAllCoroutines();

        _instance = this;

        if (!Uniforms.initialized)
        {
            Uniforms.initialized = true;
            Uniforms.material = Resources.Load<Material>(POST_PROCESS_MATERIAL_PATH);
            Uniforms.material16Taps = Resources.Load<Material>(POST_PROCESS_16TAPS_MATERIAL_PATH);
            Uniforms.BloomTex = Shader.PropertyToID("_BloomTex");
            Uniforms.material.GetTexture(Uniforms.BloomTex);
            Uniforms.ScreenLightness = Shader.PropertyToID("_ScreenLightness");
            Uniforms.ScreenSaturation = Shader.PropertyToID("_ScreenSaturation");
            Uniforms.SampleScale = Shader.PropertyToID("_SampleScale");
            Uniforms.Threshold = Shader.PropertyToID("_Threshold");
            Uniforms.Params = Shader.PropertyToID("_Params");
        }

        // Starts each new camera with lightness tweening from 0 to 1 over one second, after a 0.3
        // second delay.
        TweenScreenLightness(0, 1, 1, 0.3f);
        _renderAverageSec = 0f;
        _renderSecCount = 0;
    }

    private void Update()
    {
        Shader.SetGlobalFloat(Uniforms.ScreenLightness, _screenLightness);
        Shader.SetGlobalFloat(Uniforms.ScreenSaturation, _screenSaturation);
        // Read here, so OnPostRender picks its path from the level seen in this frame's Update.
        _qualityLevel = QualitySettings.GetQualityLevel();
    }

    private void OnPreRender()
    {
        // Uses ratio 1 when no config was injected. For example, 1920x1080 at ratio 0.5 gives a
        // 960x540 target.
        float ratio = _globalConfig?.Graphics.GetResolutionRatio() ?? 1;
        _width = Mathf.FloorToInt(Screen.width * ratio);
        _height = Mathf.FloorToInt(Screen.height * ratio);

        // A temporary target is taken every frame, and whichever Process path runs in OnPostRender
        // must release it. An antiAliasing value of 0 is raised to 1 sample.
        _camera.targetTexture = RenderTexture.GetTemporary(_width, _height, 24,
            RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear,
            Mathf.Max(1, QualitySettings.antiAliasing));
    }

    private void OnPostRender()
    {
        if (_qualityLevel == 0)
            ProcessJustBlit();
        else if (_qualityLevel > 2)
            ProcessExpensive();
        else
            ProcessCheap();
    }

    private void ProcessJustBlit()
    {
        var source = _camera.targetTexture;
        // Clearing the camera target first lets the blit to a null destination write to the
        // screen.
        _camera.targetTexture = null;

        Graphics.Blit(source, null, Uniforms.material, 2);
        RenderTexture.ReleaseTemporary(source);
    }

    private void ProcessExpensive()
    {
        var source = _camera.targetTexture;
        _camera.targetTexture = null;

        // Two downsample levels, each halved and never below 1: a 960x540 target gives 480x270,
        // then 240x135.
        var count = 2;
        int width = Mathf.FloorToInt(_width * 0.5f);
        int height = Mathf.FloorToInt(_height * 0.5f);

        var tempSource = source;

        for (int i = 0; i < count; ++i)
        {
            var rtUp = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);
            var rtDown = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);

            _bloomUpRts.Add(rtUp);
            _bloomDownRts.Add(rtDown);

            // Each pass downsamples the previous result, starting from the full-size source.
            Graphics.Blit(tempSource, rtDown, Uniforms.material16Taps, 0);

            tempSource = rtDown;

            width = Mathf.Max(width / 2, 1);
            height = Mathf.Max(height / 2, 1);
        }

        var lastDownRt = _bloomDownRts[count - 1];

        // With count 2 this runs once, for i = 0. Pass 1 takes the 240x135 texture, uses the
        // 480x270 down texture as _BloomTex, and writes into the 480x270 up texture.
        for (int i = count - 2; i >= 0; --i)
        {
            var rtUp = _bloomUpRts[i];
            var rtDown = _bloomDownRts[i];

            Uniforms.material16Taps.SetTexture(Uniforms.BloomTex, rtDown);
            Graphics.Blit(lastDownRt, rtUp, Uniforms.material16Taps, 1);

            lastDownRt = rtUp;
        }

        Uniforms.material16Taps.SetTexture(Uniforms.BloomTex, lastDownRt);
        // Pass 2 combines the full source with the upsampled bloom and writes straight to the
        // screen.
        Graphics.Blit(source, null, Uniforms.material16Taps, 2);

        // Each bloom texture and the camera source are released, and the lists cleared, so the
        // next frame starts with empty lists.
        for (int i = 0; i < count; ++i)
        {
            RenderTexture.ReleaseTemporary(_bloomUpRts[i]);
            RenderTexture.ReleaseTemporary(_bloomDownRts[i]);
        }

        RenderTexture.ReleaseTemporary(source);

        _bloomUpRts.Clear();
        _bloomDownRts.Clear();
    }

    private void ProcessCheap()
    {
        var source = _camera.targetTexture;
        _camera.targetTexture = null;

        // Bloom is computed at one twelfth of the target size: 960x540 gives 80x45.
        int width = Mathf.FloorToInt(_width / 12f);
        int height = Mathf.FloorToInt(_height / 12f);

        var r = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.ARGB32);
        r.filterMode = FilterMode.Trilinear;
        Graphics.Blit(source, r, Uniforms.material, 1);

        Uniforms.material.SetTexture(Uniforms.BloomTex, r);
        // Pass 0 combines the source with the small blurred texture, bound as _BloomTex, and
        // writes to the screen.
        Graphics.Blit(source, null, Uniforms.material, 0);

        RenderTexture.ReleaseTemporary(r);
        RenderTexture.ReleaseTemporary(source);
    }

    /// <summary>
    /// Sets lightness to from at once, then tweens it to to. Each step writes through the static
    /// _instance, so the tween affects whichever instance is current when it steps.
    /// </summary>
    public static void TweenScreenLightness(float from, float to, float duration, float delay = 0f)
    {
        if (_instance == null || _instance.IsNull())
            return;

        _instance._screenLightness = from;
        DOTween.To(v => { _instance._screenLightness = v; }, _instance._screenLightness, to, duration).SetDelay(delay);
    }

    public static void SetScreenLightness(float value)
    {
        if (_instance == null || _instance.IsNull())
            return;

        _instance._screenLightness = value;
    }

    public static void TweenScreenSaturation(float target, float duration)
    {
        if (_instance == null || _instance.IsNull())
            return;

        // Unlike the lightness tween, this starts from the current saturation rather than a given
        // value.
        DOTween.To(v => { _instance._screenSaturation = v; }, _instance._screenSaturation, target, duration);
    }

    private void TuneQuality()
    {
        float deltaSec = (float) (stopWatch.Elapsed.TotalSeconds - _renderStartAt);

        _renderAverageSec = (_renderAverageSec * _renderSecCount) + deltaSec;
        _renderSecCount++;
        _renderAverageSec /= _renderSecCount;

        if (_renderSecCount > 300 || _renderAverageSec > 0.1f)
        {
            UnityEngine.Debug.Log(_renderAverageSec);

            if (_renderAverageSec < 0.01f && _qualityLevel < 3)
            {
                if (!UpResolution())
                    QualitySettings.SetQualityLevel(_qualityLevel + 1);
            }
            else if (_renderAverageSec > 0.04f)
            {
                if (_qualityLevel > 0)
                    QualitySettings.SetQualityLevel(_qualityLevel - 1);
                else
                    DownResolution();
            }

            _renderAverageSec = 0f;
            _renderSecCount = 0;
        }
    }

    private void DownResolution()
    {
        if (_globalConfig == null)
            return;

        switch (_globalConfig.Graphics.Resolution)
        {
            case GlobalConfig.GraphicsConfig.Resolutions.High:
                _globalConfig.Graphics.Resolution = GlobalConfig.GraphicsConfig.Resolutions.Medium;
                break;

            case GlobalConfig.GraphicsConfig.Resolutions.Medium:
                _globalConfig.Graphics.Resolution = GlobalConfig.GraphicsConfig.Resolutions.Low;
                break;
        }
    }

    private bool UpResolution()
    {
        if (_globalConfig == null)
            return false;

        switch (_globalConfig.Graphics.Resolution)
        {
            case GlobalConfig.GraphicsConfig.Resolutions.Medium:
                _globalConfig.Graphics.Resolution = GlobalConfig.GraphicsConfig.Resolutions.High;
                return true;

            case GlobalConfig.GraphicsConfig.Resolutions.Low:
                _globalConfig.Graphics.Resolution = GlobalConfig.GraphicsConfig.Resolutions.Medium;
                return true;

            default:
                return false;
        }
    }
}
