// A stand-in for the XNA Framework 4.0, which no package registry serves for net48 under Mono.
// Viewport does real work (its projection math). Everything else in this file is plain: a
// renderer is not rebuilt, so the device, sprite batch, effects and models keep the state set on
// them, check their arguments as XNA does, and draw nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float MinDepth { get; set; }
        public float MaxDepth { get; set; }

        /// <summary>
        /// Internal here, while XNA's Viewport(int, int, int, int) constructor is public; code
        /// outside this library can still fill a default Viewport through its property setters.
        /// </summary>
        internal Viewport(int x, int y, int width, int height) : this()
        {
            X = x; Y = y; Width = width; Height = height; MinDepth = 0; MaxDepth = 1;
        }

        public float AspectRatio => Height == 0 ? 0 : Width / (float)Height;

        // Object space -> clip space (world * view * projection), perspective divide, then to pixels.
        public Vector3 Project(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            Matrix m = world * view * projection;
            Vector3 v = Vector3.Transform(source, m);
            float w = source.X * m.M14 + source.Y * m.M24 + source.Z * m.M34 + m.M44;
            if (w != 1) v = v / w;
            return new Vector3((v.X + 1) / 2 * Width + X, (1 - v.Y) / 2 * Height + Y, v.Z * (MaxDepth - MinDepth) + MinDepth);
        }
    }

    public enum PrimitiveType { TriangleList }

    [Flags]
    public enum SpriteEffects { None = 0, FlipHorizontally = 1 }

    public enum SpriteSortMode { Deferred, Immediate }

    public class BlendState
    {
        internal BlendState() { }
        public static readonly BlendState AlphaBlend = new BlendState();
        public static readonly BlendState Opaque = new BlendState();
    }

    public class RasterizerState
    {
        internal RasterizerState() { }
        public static readonly RasterizerState CullClockwise = new RasterizerState();
        public static readonly RasterizerState CullCounterClockwise = new RasterizerState();
        public static readonly RasterizerState CullNone = new RasterizerState();
    }

    public class SamplerState
    {
        internal SamplerState() { }
        public static readonly SamplerState PointClamp = new SamplerState();
    }

    public class DepthStencilState
    {
        bool enable = true, write = true, shared;

        public DepthStencilState() { }

        // The built-in states are shared, so like XNA's they cannot be changed.
        public static readonly DepthStencilState Default = new DepthStencilState { shared = true };
        public static readonly DepthStencilState DepthRead = new DepthStencilState { write = false, shared = true };

        /// <summary>
        /// Only the built-in Default and DepthRead refuse changes here; XNA also makes any state
        /// object read-only once it has been bound to a GraphicsDevice and throws
        /// InvalidOperationException on a later change, which this stub never does.
        /// </summary>
        public bool DepthBufferEnable { get => enable; set { Check(); enable = value; } }
        public bool DepthBufferWriteEnable { get => write; set { Check(); write = value; } }

        void Check()
        {
            if (shared) throw new InvalidOperationException("A built-in DepthStencilState cannot be modified.");
        }
    }

    public sealed class SamplerStateCollection
    {
        /// <summary>
        /// Every slot starts as null here, unlike XNA, whose device starts each sampler at
        /// SamplerState.LinearWrap.
        /// </summary>
        readonly SamplerState[] states = new SamplerState[16];
        internal SamplerStateCollection() { }

        public SamplerState this[int index]
        {
            get => states[index];
            set => states[index] = value ?? throw new ArgumentNullException(nameof(value));
        }
    }

    public class GraphicsDevice
    {
        internal GraphicsDevice(int width, int height) { Viewport = new Viewport(0, 0, width, height); }

        public Viewport Viewport { get; internal set; }
        public BlendState BlendState { get; set; } = BlendState.Opaque;
        public DepthStencilState DepthStencilState { get; set; } = DepthStencilState.Default;
        public RasterizerState RasterizerState { get; set; } = RasterizerState.CullCounterClockwise;
        public SamplerStateCollection SamplerStates { get; } = new SamplerStateCollection();

        public void Clear(Color color) { }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
        {
            if (vertexData == null) throw new ArgumentNullException(nameof(vertexData));
            if (vertexOffset < 0 || vertexOffset >= vertexData.Length) throw new ArgumentOutOfRangeException(nameof(vertexOffset));
            if (primitiveCount <= 0) throw new ArgumentOutOfRangeException(nameof(primitiveCount));
            if (vertexOffset + primitiveCount * 3L > vertexData.Length) throw new ArgumentOutOfRangeException(nameof(primitiveCount));
        }
    }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;

        public VertexPositionNormalTexture(Vector3 position, Vector3 normal, Vector2 textureCoordinate)
        {
            Position = position; Normal = normal; TextureCoordinate = textureCoordinate;
        }
    }

    public abstract class Texture
    {
        internal Texture() { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height) : this(width, height)
        {
            if (graphicsDevice == null) throw new ArgumentNullException(nameof(graphicsDevice));
        }

        internal Texture2D(int width, int height)
        {
            if (width <= 0) throw new ArgumentOutOfRangeException(nameof(width));
            if (height <= 0) throw new ArgumentOutOfRangeException(nameof(height));
            Width = width; Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public void SetData<T>(T[] data) where T : struct
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            // Only the element count is checked here and the data is then dropped, where XNA
            // copies the pixels into the texture.
            if (data.Length != Width * Height)
                throw new ArgumentException("The data holds " + data.Length + " elements; the texture needs " + Width * Height + ".", nameof(data));
        }
    }

    public sealed class SpriteFont
    {
        internal SpriteFont() { }

        // A stand-in size that grows with the text: 10 units per character of the longest line,
        // 20 per line.
        public Vector2 MeasureString(string text)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));
            string[] lines = text.Replace("\r", "").Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Math.Max(longest, line.Length);
            return new Vector2(longest * 10, lines.Length * 20);
        }
    }

    public class SpriteBatch
    {
        bool begun;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            if (graphicsDevice == null) throw new ArgumentNullException(nameof(graphicsDevice));
        }

        public void Begin() => Begin(SpriteSortMode.Deferred, null, null, null, null, null, Matrix.Identity);

        public void Begin(SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState, DepthStencilState depthStencilState,
                          RasterizerState rasterizerState, Effect effect, Matrix transformMatrix)
        {
            if (begun) throw new InvalidOperationException("End must be called before Begin can be called again.");
            begun = true;
        }

        public void End()
        {
            if (!begun) throw new InvalidOperationException("Begin must be called before End.");
            begun = false;
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color) => Check(texture);

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color) => Check(texture);

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation,
                         Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth) => Check(texture);

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation,
                         Vector2 origin, SpriteEffects effects, float layerDepth) => Check(texture);

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            if (spriteFont == null) throw new ArgumentNullException(nameof(spriteFont));
            if (text == null) throw new ArgumentNullException(nameof(text));
            Check(null, false);
        }

        void Check(Texture2D texture, bool isTexture = true)
        {
            if (isTexture && texture == null) throw new ArgumentNullException(nameof(texture));
            if (!begun) throw new InvalidOperationException("Begin must be called before Draw.");
        }
    }

    public sealed class EffectParameter
    {
        object value;
        internal EffectParameter() { }

        /// <summary>
        /// Any value goes into any parameter here and is only stored; XNA throws
        /// InvalidCastException when the value's type does not match the type the effect declares
        /// for that parameter.
        /// </summary>
        public void SetValue(bool value) => this.value = value;
        public void SetValue(float value) => this.value = value;
        public void SetValue(Vector3 value) => this.value = value;
        public void SetValue(Matrix value) => this.value = value;
        public void SetValue(Texture value) => this.value = value;
    }

    // Answers any name: a parameter is made on first use and keeps the value set on it.
    public sealed class EffectParameterCollection
    {
        readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();
        internal EffectParameterCollection() { }

        public EffectParameter this[string name]
        {
            get
            {
                if (name == null) throw new ArgumentNullException(nameof(name));
                // Under XNA a name the effect does not declare gives null, so code that tests the
                // lookup for null finds every name present here.
                if (!parameters.TryGetValue(name, out EffectParameter p)) parameters[name] = p = new EffectParameter();
                return p;
            }
        }
    }

    public sealed class EffectPass
    {
        internal EffectPass() { }
        public void Apply() { }
    }

    public sealed class EffectPassCollection : ReadOnlyCollection<EffectPass>
    {
        internal EffectPassCollection(IList<EffectPass> passes) : base(passes) { }
    }

    public sealed class EffectTechnique
    {
        internal EffectTechnique() { }
        public EffectPassCollection Passes { get; } = new EffectPassCollection(new[] { new EffectPass() });
    }

    public class Effect
    {
        internal Effect() { }
        public EffectParameterCollection Parameters { get; } = new EffectParameterCollection();
        public EffectTechnique CurrentTechnique { get; set; } = new EffectTechnique();
    }

    public class BasicEffect : Effect
    {
        public BasicEffect(GraphicsDevice device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
        }

        public Matrix World { get; set; } = Matrix.Identity;
        public Matrix View { get; set; } = Matrix.Identity;
        public Matrix Projection { get; set; } = Matrix.Identity;
        public Texture2D Texture { get; set; }
        public bool TextureEnabled { get; set; }
        public bool LightingEnabled { get; set; }
    }

    public sealed class ModelBone
    {
        internal ModelBone() { }
    }

    public sealed class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(IList<ModelBone> bones) : base(bones) { }
    }

    public sealed class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(IList<Effect> effects) : base(effects) { }
    }

    public sealed class ModelMeshPart
    {
        internal ModelMeshPart() { }
        public Effect Effect { get; set; }
    }

    public sealed class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> parts) : base(parts) { }
    }

    public sealed class ModelMesh
    {
        internal ModelMesh() { }
        public ModelEffectCollection Effects { get; } = new ModelEffectCollection(new Effect[0]);
        public ModelMeshPartCollection MeshParts { get; } = new ModelMeshPartCollection(new ModelMeshPart[0]);
        public void Draw() { }
    }

    public sealed class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> meshes) : base(meshes) { }
    }

    // The placeholder model: a root bone and no meshes.
    public sealed class Model
    {
        internal Model() { }

        public ModelMeshCollection Meshes { get; } = new ModelMeshCollection(new ModelMesh[0]);
        public ModelBoneCollection Bones { get; } = new ModelBoneCollection(new[] { new ModelBone() });

        // Every bone of the placeholder sits at the root, so each absolute transform is the identity.
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            if (destinationBoneTransforms == null) throw new ArgumentNullException(nameof(destinationBoneTransforms));
            if (destinationBoneTransforms.Length < Bones.Count) throw new ArgumentOutOfRangeException(nameof(destinationBoneTransforms));
            for (int i = 0; i < Bones.Count; i++) destinationBoneTransforms[i] = Matrix.Identity;
        }

        public void Draw(Matrix world, Matrix view, Matrix projection) { }
    }
}
