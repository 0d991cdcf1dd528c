using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

/// <summary>
/// Loads the images a control shows into its bound properties and lets them go when the control
/// is cleaned. The owner's name tells in the log whose image failed to load.
/// </summary>
public class DynamicImageLoader
{
    public const string ResourceImagesPath = "GUI/Images/";

    private readonly Func<string> _ownerName;
    private readonly Dictionary<Property, string> _images = new Dictionary<Property, string>();

    public DynamicImageLoader(Func<string> ownerName)
    {
        _ownerName = ownerName;
    }

    /// <summary>
    /// Shows an image of the game's resources (under GUI/Images unless customPath); an empty path
    /// clears the property. The image is there at once, so now changes nothing.
    /// </summary>
    public void SetImageFromResource(Property<Texture2D> property, string path, bool now = false, bool customPath = false)
    {
        if (string.IsNullOrEmpty(path))
        {
            SetImageCallback(property, path, null, false);
            return;
        }
        string fullPath = customPath ? path : ResourceImagesPath + path;
        SetImageCallback(property, fullPath, Resources.Load<Texture2D>(fullPath), false);
    }

    /// <summary>
    /// Shows the image at the path; an empty path clears the property.
    /// </summary>
    public void SetImage(Property property, string path, bool unloadImmediately = false)
    {
        if (property == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(path))
        {
            SetImageCallback(property, path, null, unloadImmediately);
            return;
        }
        SetImageCallback(property, path, Resources.Load(path, property.ValueType), unloadImmediately);
    }

    /// <summary>
    /// Puts a loaded image into the property; the image it showed before is let go when
    /// unloadImmediately, otherwise with the others on CleanTextures.
    /// </summary>
    public void SetImageCallback(Property property, string path, UnityEngine.Object resource, bool unloadImmediately)
    {
        if (property == null)
        {
            return;
        }
        if (resource == null && !string.IsNullOrEmpty(path))
        {
            CoreBase.LogWarning("{0}: failed to load image {1}", _ownerName(), path);
        }
        if (unloadImmediately)
        {
            Unload(property);
        }
        property.SetObjectValue(resource);
        if (resource != null)
        {
            _images[property] = path;
        }
        else
        {
            _images.Remove(property);
        }
    }

    /// <summary>
    /// Clears every property this loader filled and lets their images go.
    /// </summary>
    public void CleanTextures()
    {
        foreach (Property property in new List<Property>(_images.Keys))
        {
            Unload(property);
            property.SetObjectValue(null);
        }
        _images.Clear();
    }

    private void Unload(Property property)
    {
        var asset = property.GetOjectValue() as UnityEngine.Object;
        if (asset != null && _images.ContainsKey(property))
        {
            Resources.UnloadAsset(asset);
        }
    }
}
