/*
 * Applies one of three graphics tiers at runtime. ChangeQuality stores the chosen QualityEnum and
 * runs the matching preset. The preset rewrites Unity QualitySettings, switches the global
 * High/Middle/Low shader keywords and invokes the registered listeners with m_currentQuality. Only
 * after that does ChangeQuality cap Shader.globalMaximumLOD, so subscribers are notified before
 * the cap is written. A value other than High, Middle or Low is stored but changes no setting and
 * notifies no one.
 */
using System;
using UnityEngine;

public class DeviceQuality
{
    //记录打开时手机分辨率
    Resolution m_originalResolution;

    //记录当前画质信息
    public QualityEnum m_currentQuality = QualityEnum.High;

    /// <summary>
    /// Multicast listener list that stays null until the first RegisterAction, which is why each
    /// preset checks it before invoking.
    /// </summary>
    Action<QualityEnum> m_changeQualityAction;

    public DeviceQuality()
    {
        //记录打开时手机分辨率
        m_originalResolution = UnityEngine.Screen.currentResolution;
    }

    public void RegisterAction(Action<QualityEnum> aAction)
    {
        // Adding the same delegate twice makes it run twice per change, and each UnRegisterAction
        // call removes one such entry.
        m_changeQualityAction += aAction;
    }

    public void UnRegisterAction(Action<QualityEnum> aAction)
    {
        m_changeQualityAction -= aAction;
    }

    public void ChangeQuality(QualityEnum quality)
    {
        // Stored before the preset runs because the preset passes m_currentQuality to the
        // listeners; reordering would notify them with the previous tier.
        m_currentQuality = quality;
        if (quality == QualityEnum.High)
        {
            ChangeHighQuality();
            // Subshaders with an LOD above this cap are not used. High and Middle allow up to 1000
            // and Low caps at 300.
            Shader.globalMaximumLOD = 1000;
        }
        else if (quality == QualityEnum.Middle)
        {
            ChangeMiddleQuality();
            Shader.globalMaximumLOD = 1000; // Shader中定义了一些LOD等级，但是具体每个Shader是否支持需要外部来做
        }
        else if (quality == QualityEnum.Low)
        {
            ChangeLowQuality();
            Shader.globalMaximumLOD = 300; // Shader中定义了一些LOD等级，但是具体每个Shader是否支持需要外部来做
        }
    }

    private void ChangeHighQuality()
    {
        // Selecting a level rewrites every per-level setting, so it must come before the overrides
        // below. All three tiers pick the same index and differ only through those overrides.
        QualitySettings.SetQualityLevel(3);

        //指定在渲染场景中将处理的最大像素灯数。QualityLevel.Fastest 中不使用此值。
        QualitySettings.pixelLightCount = 2;
        //强制任何纹理的各向异性的级别
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
        //降低纹理分辨率
        QualitySettings.masterTextureLimit = 0;
        //带边缘平滑处理的全屏抗锯齿
        QualitySettings.antiAliasing = 2;
        //启用粒子软混合
        QualitySettings.softParticles = false;
        //是否使用实时反射探针
        QualitySettings.realtimeReflectionProbes = false;
        //设置广告牌树是面向相机位置的，还是相机转动方向的
        QualitySettings.billboardsFaceCameraPosition = true;

        QualitySettings.resolutionScalingFixedDPIFactor = 1f;

        //阴影
        QualitySettings.shadows = ShadowQuality.All;
        // High is the only tier with ShadowQuality.All, High resolution, CloseFit and
        // DistanceShadowmask; the other tiers use hard or no shadows with StableFit and
        // Shadowmask.
        QualitySettings.shadowResolution = ShadowResolution.High;
        QualitySettings.shadowProjection = ShadowProjection.CloseFit;
        QualitySettings.shadowDistance = 150;
        QualitySettings.shadowmaskMode = ShadowmaskMode.DistanceShadowmask;
        //阴影距离相关资料  https://docs.unity3d.com/cn/current/Manual/shadow-cascades.html
        QualitySettings.shadowNearPlaneOffset = 2;
        //级联阴影贴图可将 Directional Light 的阴影渲染到“阴影视锥体”内的纹理中，该视锥体指示阴影将被渲染到的区域。然后，它使用此纹理将阴影渲染到场景的可见区域。
        QualitySettings.shadowCascades = 0;

        // Bones per skinned vertex: four here, two for Middle and one for Low.
        QualitySettings.blendWeights = BlendWeights.FourBones;
        QualitySettings.vSyncCount = 0;
        QualitySettings.lodBias = 0;
        QualitySettings.maximumLODLevel = 0;
        //射线投射的最大数量。所有引擎功能调用的射线都被设置为PhysX SDK策略所允许的最大数量。
        QualitySettings.particleRaycastBudget = 256;
        //毫秒内。由ReadAndWriteTexture内部调用来执行异步纹理上载的最大时间。
        QualitySettings.asyncUploadTimeSlice = 2;
        //兆字节。用来存储用于异步纹理上载的同时向GPU传送纹理数据的GPU资源。增加这个值会让更大的纹理更快地加载，但也会增大内存开销。
        //默认值: 4
        QualitySettings.asyncUploadBufferSize = 4;

        // Exactly one tier keyword is left enabled. A new tier must disable its keyword here and
        // in the other presets.
        Shader.EnableKeyword("High");
        Shader.DisableKeyword("Middle");
        Shader.DisableKeyword("Low");

        // Null when nobody has registered.
        if (m_changeQualityAction != null)
            m_changeQualityAction(m_currentQuality);
    }

    private void ChangeMiddleQuality()
    {
        QualitySettings.SetQualityLevel(3);

        QualitySettings.pixelLightCount = 2;
        // Middle lets each texture choose anisotropic filtering instead of forcing it, and lowers
        // antialiasing and billboard facing compared with High.
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;

        QualitySettings.antiAliasing = 1;
        QualitySettings.softParticles = false;
        QualitySettings.realtimeReflectionProbes = false;
        QualitySettings.billboardsFaceCameraPosition = false;
        QualitySettings.resolutionScalingFixedDPIFactor = 1.0f;

        QualitySettings.masterTextureLimit = 0;
        // Hard shadows only, at medium resolution with StableFit; distance, near-plane offset and
        // cascades match High.
        QualitySettings.shadows = ShadowQuality.HardOnly;
        QualitySettings.shadowResolution = ShadowResolution.Medium;
        QualitySettings.shadowProjection = ShadowProjection.StableFit;
        QualitySettings.shadowDistance = 150;
        QualitySettings.shadowmaskMode = ShadowmaskMode.Shadowmask;
        QualitySettings.shadowNearPlaneOffset = 2;
        QualitySettings.shadowCascades = 0;

        QualitySettings.blendWeights = BlendWeights.TwoBones;
        QualitySettings.vSyncCount = 0;
        QualitySettings.lodBias = 0;
        QualitySettings.maximumLODLevel = 0;
        // The particle raycast budget steps down by tier: 256 for High, 64 for Middle and 4 for
        // Low.
        QualitySettings.particleRaycastBudget = 64;
        QualitySettings.asyncUploadTimeSlice = 2;
        QualitySettings.asyncUploadBufferSize = 4;

        Shader.EnableKeyword("Middle");
        Shader.DisableKeyword("High");
        Shader.DisableKeyword("Low");

        if (m_changeQualityAction != null)
            m_changeQualityAction(m_currentQuality);
    }

    private void ChangeLowQuality()
    {
        QualitySettings.SetQualityLevel(3);

        QualitySettings.pixelLightCount = 2;
        // Low also turns off antialiasing and shadows below.
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;

        QualitySettings.antiAliasing = 0;
        QualitySettings.softParticles = false;
        QualitySettings.realtimeReflectionProbes = false;
        QualitySettings.billboardsFaceCameraPosition = false;
        QualitySettings.resolutionScalingFixedDPIFactor = 1.0f;

        QualitySettings.masterTextureLimit = 0;
        QualitySettings.shadows = ShadowQuality.Disable;
        QualitySettings.shadowResolution = ShadowResolution.Low;
        QualitySettings.shadowProjection = ShadowProjection.StableFit;
        QualitySettings.shadowDistance = 150;
        QualitySettings.shadowmaskMode = ShadowmaskMode.Shadowmask;

        QualitySettings.shadowNearPlaneOffset = 2;
        QualitySettings.shadowCascades = 0;

        QualitySettings.blendWeights = BlendWeights.OneBone;
        QualitySettings.vSyncCount = 0;
        QualitySettings.lodBias = 0;
        QualitySettings.maximumLODLevel = 0;
        QualitySettings.particleRaycastBudget = 4;
        QualitySettings.asyncUploadTimeSlice = 2;
        QualitySettings.asyncUploadBufferSize = 4;

        Shader.EnableKeyword("Low");
        Shader.DisableKeyword("High");
        Shader.DisableKeyword("Middle");

        if (m_changeQualityAction != null)
            m_changeQualityAction(m_currentQuality);
    }
}
