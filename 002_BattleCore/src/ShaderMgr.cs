/*
 * Caches shaders by name in a static dictionary, filled in bulk from a loaded bundle or one at a
 * time through Shader.Find.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShaderMgr
{
    static Dictionary<string, Shader> shaderCache = null;

    public static void BuildCache(Shader[] shaders)
    {
        if (shaderCache == null)
        {
            Debug.LogWarning("ShaderMgr BuildCache is null");
            shaderCache = new Dictionary<string, Shader>();
        }

        // Shaders whose names start with FairyGUI or Mobile/UI are left out, so Find resolves them
        // through Shader.Find; a later shader with the same name overwrites an earlier one.
        for (var i = 0; i < shaders.Length; i++)
        {
            var shader = shaders[i];
            //这里不缓存第三库的NGUI和FairyGUI的shader
            if (shader.name.StartsWith("FairyGUI") || shader.name.StartsWith("Mobile/UI")) continue;

            shaderCache[shader.name] = shader;
        }
    }

    public static Shader Find(string name)
    {
        if (shaderCache == null)
        {
            shaderCache = new Dictionary<string, Shader>();
        }

        // A failed Shader.Find is cached as null, so the error is logged only once and later calls
        // return null without searching again.
        if (!shaderCache.ContainsKey(name))
        {
            Shader shader = Shader.Find(name);
            if (shader == null)
            {
                Debug.LogError("Shader not exist: " + name);
            }
            shaderCache[name] = shader;
        }

        return shaderCache[name];
    }
}
