/*
 * Queries Android OpenGL ES through JNI for strings such as the version and the extension list,
 * and maps extension names to the texture compression formats the device reports.
 * GetSupportedTextureCompressions reads the version, pulls the space-separated extension list and
 * checks it name by name. GetGLString logs the GL error code whenever a query comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class GLUtils
{
    public enum TextureCompressionType {
        Generic,
        DXT,
        PVRTC,
        ATC,
        ETC,
        ETC2,
        ASTC,
    }

    /// <summary>
    /// Splits the extension string on spaces and drops empty entries. A null or empty string yields
    /// an empty list rather than null.
    /// </summary>
    public static List<string> GetExtensions (string gl = "android.opengl.GLES10") {
        string egl = GetGLString("GL_EXTENSIONS", gl);
        if (string.IsNullOrEmpty(egl))
            return new List<string>();
        string[] exts = egl.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
        return new List<string>(exts);
    }

    /// <summary>
    /// Reads the named integer constant from the given Java GLES class, then passes it to
    /// glGetString, so str must match a static field name such as GL_EXTENSIONS.
    /// </summary>
    public static string GetGLString( string str, string gl = "android.opengl.GLES10" ) {
        AndroidJavaClass gles = new AndroidJavaClass( gl );
        int glExtensionsConst = gles.GetStatic<int>( str );
        Debug.Log($"GetGLString: constant for '{str}': '{glExtensionsConst}'" );
        string egl = gles.CallStatic<string>( "glGetString", glExtensionsConst );
        Debug.Log($"GetGLString result: '{egl}'" );
        // The error code is only logged here, and its return value is discarded.
        if (string.IsNullOrEmpty(egl))
            GetError( gl);
        return egl;
    }

    public static int GetError( string gl = "android.opengl.GLES10" ) {
        AndroidJavaClass gles = new AndroidJavaClass( gl );
        int glError = gles.CallStatic<int>( "glGetError" );
        Debug.Log($"GetGLString error code: '{glError}'" );
        return glError;
    }

    public static string GetGLVersion() {
        return GetGLString("GL_VERSION", "android.opengl.GLES10");
    }

    public static List<TextureCompressionType> GetSupportedTextureCompressions() {
        List<TextureCompressionType> supportedCompressions = new List<TextureCompressionType>();
        
        // Uncompressed textures are always supported
        supportedCompressions.Add(TextureCompressionType.Generic);
        
        // An empty version string returns just Generic and skips every extension check.
        string egl = GetGLVersion();
        if (string.IsNullOrEmpty(egl))
            return supportedCompressions;

        // Takes the major version from text such as "OpenGL ES 3.2 V@415", which gives glMajor 3.
        // If the pattern does not match, glMajor stays 1.
        Regex exp = new Regex("OpenGL ES (\\d+)\\.(\\d+).*");
        Match m = exp.Match(egl);
        int glMajor = 1;
        if (m.Success) {
            glMajor = Int32.Parse(m.Groups[1].Value);
        }
        
        List<string> exts = GetExtensions();

        if (exts.Contains("GL_EXT_texture_compression_s3tc") || exts.Contains("GL_OES_texture_compression_S3TC")) {
            supportedCompressions.Add(TextureCompressionType.DXT);
        }
        
        if (exts.Contains("GL_IMG_texture_compression_pvrtc")) {
            supportedCompressions.Add(TextureCompressionType.PVRTC);
        }
        if (exts.Contains("GL_AMD_compressed_ATC_texture") || exts.Contains("GL_ATI_texture_compression_atitc") ) {
            supportedCompressions.Add(TextureCompressionType.ATC);
        }
        if (exts.Contains("GL_OES_compressed_ETC1_RGB8_texture")) {
            supportedCompressions.Add(TextureCompressionType.ETC);
        }
        // A major version of exactly 3 counts as ETC2 support even with no extension, while any
        // other version needs one of the listed names.
        if (glMajor == 3 || exts.Contains("OES_compressed_ETC2_RGB8_texture") || exts.Contains("OES_compressed_ETC2_sRGB8_texture") ||
            exts.Contains("OES_compressed_ETC2_punchthroughA_RGBA8_texture") || exts.Contains("OES_compressed_ETC2_punchthroughA_sRGB8_alpha_texture") || 
            exts.Contains("OES_compressed_ETC2_RGBA8_texture") || exts.Contains("OES_compressed_ETC2_sRGB8_alpha8_texture") ) {
            supportedCompressions.Add(TextureCompressionType.ETC2);
        }
        if (exts.Contains("GL_KHR_texture_compression_astc_hdr") || exts.Contains("GL_KHR_texture_compression_astc_ldr")) {
            supportedCompressions.Add(TextureCompressionType.ASTC);
        }
        
        return supportedCompressions;
    }
}
