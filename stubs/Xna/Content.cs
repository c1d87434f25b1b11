// A stand-in for the XNA Framework 4.0, which no package registry serves for net48 under Mono.
// The type in this file is plain: there are no content files, so Load gives a blank placeholder of
// the asked type (the same object each time for the same name).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        readonly Dictionary<string, object> assets = new Dictionary<string, object>();

        internal ContentManager() { }

        public string RootDirectory { get; set; } = "";

        public T Load<T>(string assetName)
        {
            if (string.IsNullOrEmpty(assetName)) throw new ArgumentNullException(nameof(assetName));
            if (!assets.TryGetValue(assetName, out object asset)) assets[assetName] = asset = Create(typeof(T), assetName);
            if (asset is T loaded) return loaded;
            throw new NotSupportedException("Asset '" + assetName + "' was loaded as " + asset.GetType().Name + ", not " + typeof(T).Name + ".");
        }

        static object Create(Type type, string assetName)
        {
            if (type == typeof(Texture2D)) return new Texture2D(256, 256);
            if (type == typeof(SpriteFont)) return new SpriteFont();
            if (type == typeof(Model)) return new Model();
            if (type == typeof(Effect)) return new Effect();
            if (type == typeof(SoundEffect)) return new SoundEffect();
            if (type == typeof(Song)) return new Song();
            throw new NotSupportedException("The stand-in has no placeholder for '" + assetName + "' of type " + type.Name + ".");
        }
    }
}
