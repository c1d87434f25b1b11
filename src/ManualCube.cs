/*
 * Builds and draws a textured box as a flat list of 36 vertices. ConstructCube turns Position and
 * Size into eight corners and each row of sides into one tile of the effect's texture, writes two
 * triangles per face into _vertices, and sets isConstructed. RenderToDevice builds on first use,
 * then draws that list. The built vertices are kept until isConstructed is cleared, so later
 * changes to Position, Size, sides or the tile size don't show in a draw until then. Cubes order
 * themselves by camdist through CompareTo.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Six_Sided_Sanctuary {
    public class ManualCube : IComparable<ManualCube> {
        /// <summary>
        /// Sort key read only by CompareTo; smaller values sort first.
        /// </summary>
        public int camdist { get; set; }
        /// <summary>
        /// Set true at the end of ConstructCube; setting it back to false makes the next
        /// RenderToDevice rebuild the vertices from the current Position, Size and sides.
        /// </summary>
        public bool isConstructed = false;
        private const int NUM_TRIANGLES = 12;
        private const int NUM_VERTICES = NUM_TRIANGLES * 3;
        /// <summary>
        /// Pixel size of one texture tile, shared by all cubes; the texture's width and height are
        /// divided by it to get the tile counts used for texture coordinates.
        /// </summary>
        public static Vector2 size = new Vector2(32, 32);

        private VertexPositionNormalTexture[] _vertices;

        /// <summary>
        /// Half the extent on each axis: corners sit at Position plus or minus Size, so Size (0.5,
        /// 0.5, 0.5) gives a box one unit wide.
        /// </summary>
        public Vector3 Size { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Texture { get; set; }
        /// <summary>
        /// Per-face tile coordinates counted in tiles, not pixels: row i holds the tile column in
        /// [i,0] and the tile row in [i,1], and only columns 0 and 1 are read. Rows 0 to 5 go to
        /// the front, back, top, bottom, left and right faces in that order.
        /// </summary>
        public float[,] sides { get; set; }

        public ManualCube(Vector3 size, Vector3 position) {
            Size = size;
            Position = position;
        }

        public void RenderToDevice(GraphicsDevice device) {
            // Lazy build: the first draw pays for ConstructCube, and later draws reuse _vertices.
            if (!isConstructed) ConstructCube();
            // Twelve primitives from the 36-vertex list, three vertices per triangle, with corners
            // repeated rather than indexed.
            device.DrawUserPrimitives(PrimitiveType.TriangleList, _vertices, 0, NUM_TRIANGLES);
        }

        public void ConstructCube() {
            // Number of tiles across the texture. With a 256 by 128 texture and 32-pixel tiles, uu
            // is 8 and vv is 4. Game1.cubeEffect.Texture is read here, so that texture must be
            // assigned before the first build.
            float uu = (float)Game1.cubeEffect.Texture.Width / size.X;
            float vv = (float)Game1.cubeEffect.Texture.Height / size.Y;

            // Without assigned sides, every face reads tile (0, 0), the texture's top-left tile.
            if (sides == null) {
                sides = new float[6, 6];
            }

            _vertices = new VertexPositionNormalTexture[NUM_VERTICES];

            // init normal and texture
            Vector3 topLeftFront = Position + new Vector3(-1.0f, 1.0f, -1.0f) * Size;
            Vector3 topLeftBack = Position + new Vector3(-1.0f, 1.0f, 1.0f) * Size;
            Vector3 topRightFront = Position + new Vector3(1.0f, 1.0f, -1.0f) * Size;
            Vector3 topRightBack = Position + new Vector3(1.0f, 1.0f, 1.0f) * Size;
            Vector3 bottomLeftFront = Position + new Vector3(-1.0f, -1.0f, -1.0f) * Size;
            Vector3 bottomLeftBack = Position + new Vector3(-1.0f, -1.0f, 1.0f) * Size;
            Vector3 bottomRightFront = Position + new Vector3(1.0f, -1.0f, -1.0f) * Size;
            Vector3 bottomRightBack = Position + new Vector3(1.0f, -1.0f, 1.0f) * Size;

            // Each normal is an axis direction scaled component-wise by Size, so its length equals
            // Size on that axis.
            Vector3 normalFront = new Vector3(0.0f, 0.0f, 1.0f) * Size;
            Vector3 normalBack = new Vector3(0.0f, 0.0f, -1.0f) * Size;
            Vector3 normalTop = new Vector3(0.0f, 1.0f, 0.0f) * Size;
            Vector3 normalBottom = new Vector3(0.0f, -1.0f, 0.0f) * Size;
            Vector3 normalLeft = new Vector3(-1.0f, 0.0f, 0.0f) * Size;
            Vector3 normalRight = new Vector3(1.0f, 0.0f, 0.0f) * Size;


            // Tile (x, y) maps to the UV square from (x/uu, y/vv) to ((x+1)/uu, (y+1)/vv).
            // Example: with uu 8, vv 4, sides[0,0] = 3 and sides[0,1] = 1, u runs 0.375 to 0.5 and
            // v runs 0.25 to 0.5.
            Vector2 textureTopLeftF = new Vector2((sides[0, 0]), (sides[0, 1])) / new Vector2(uu, vv);
            Vector2 textureTopRightF = new Vector2((sides[0, 0] + 1), (sides[0, 1])) / new Vector2(uu, vv);
            Vector2 textureBottomLeftF = new Vector2((sides[0, 0]), (sides[0, 1] + 1)) / new Vector2(uu, vv);
            Vector2 textureBottomRightF = new Vector2((sides[0, 0] + 1), (sides[0, 1] + 1)) / new Vector2(uu, vv);

            Vector2 textureTopLeftR = new Vector2((sides[1, 0]), (sides[1, 1])) / new Vector2(uu, vv);
            Vector2 textureTopRightR = new Vector2((sides[1, 0] + 1), (sides[1, 1])) / new Vector2(uu, vv);
            Vector2 textureBottomLeftR = new Vector2((sides[1, 0]), (sides[1, 1] + 1)) / new Vector2(uu, vv);
            Vector2 textureBottomRightR = new Vector2((sides[1, 0] + 1), (sides[1, 1] + 1)) / new Vector2(uu, vv);

            Vector2 textureTopLeftL = new Vector2((sides[2, 0]), (sides[2, 1])) / new Vector2(uu, vv);
            Vector2 textureTopRightL = new Vector2((sides[2, 0] + 1), (sides[2, 1])) / new Vector2(uu, vv);
            Vector2 textureBottomLeftL = new Vector2((sides[2, 0]), (sides[2, 1] + 1)) / new Vector2(uu, vv);
            Vector2 textureBottomRightL = new Vector2((sides[2, 0] + 1), (sides[2, 1] + 1)) / new Vector2(uu, vv);

            Vector2 textureTopLeftBac = new Vector2((sides[3, 0]), (sides[3, 1])) / new Vector2(uu, vv);
            Vector2 textureTopRightBac = new Vector2((sides[3, 0] + 1), (sides[3, 1])) / new Vector2(uu, vv);
            Vector2 textureBottomLeftBac = new Vector2((sides[3, 0]), (sides[3, 1] + 1)) / new Vector2(uu, vv);
            Vector2 textureBottomRightBac = new Vector2((sides[3, 0] + 1), (sides[3, 1] + 1)) / new Vector2(uu, vv);

            Vector2 textureTopLeftT = new Vector2((sides[4, 0]), (sides[4, 1])) / new Vector2(uu, vv);
            Vector2 textureTopRightT = new Vector2((sides[4, 0] + 1), (sides[4, 1])) / new Vector2(uu, vv);
            Vector2 textureBottomLeftT = new Vector2((sides[4, 0]), (sides[4, 1] + 1)) / new Vector2(uu, vv);
            Vector2 textureBottomRightT = new Vector2((sides[4, 0] + 1), (sides[4, 1] + 1)) / new Vector2(uu, vv);

            Vector2 textureTopLeftBot = new Vector2((sides[5, 0]), (sides[5, 1])) / new Vector2(uu, vv);
            Vector2 textureTopRightBot = new Vector2((sides[5, 0] + 1), (sides[5, 1])) / new Vector2(uu, vv);
            Vector2 textureBottomLeftBot = new Vector2((sides[5, 0]), (sides[5, 1] + 1)) / new Vector2(uu, vv);
            Vector2 textureBottomRightBot = new Vector2((sides[5, 0] + 1), (sides[5, 1] + 1)) / new Vector2(uu, vv);

            // Front face.

            _vertices[0] = new VertexPositionNormalTexture(topLeftFront, normalFront, textureTopLeftF);
            _vertices[1] = new VertexPositionNormalTexture(bottomLeftFront, normalFront, textureBottomLeftF);
            _vertices[2] = new VertexPositionNormalTexture(topRightFront, normalFront, textureTopRightF);
            _vertices[3] = new VertexPositionNormalTexture(bottomLeftFront, normalFront, textureBottomLeftF);
            _vertices[4] = new VertexPositionNormalTexture(bottomRightFront, normalFront, textureBottomRightF);
            _vertices[5] = new VertexPositionNormalTexture(topRightFront, normalFront, textureTopRightF);


            // Back face.
            _vertices[6] = new VertexPositionNormalTexture(topLeftBack, normalBack, textureTopRightR);
            // The back face uses sides row 1. Its left corners take the tile's right edge and its
            // right corners the left edge, flipping the tile horizontally across this face.
            _vertices[7] = new VertexPositionNormalTexture(topRightBack, normalBack, textureTopLeftR);
            _vertices[8] = new VertexPositionNormalTexture(bottomLeftBack, normalBack, textureBottomRightR);
            _vertices[9] = new VertexPositionNormalTexture(bottomLeftBack, normalBack, textureBottomRightR);
            _vertices[10] = new VertexPositionNormalTexture(topRightBack, normalBack, textureTopLeftR);
            _vertices[11] = new VertexPositionNormalTexture(bottomRightBack, normalBack, textureBottomLeftR);


            // Top face.
            _vertices[12] = new VertexPositionNormalTexture(topLeftFront, normalTop, textureBottomLeftL);
            // The top face uses sides row 2. Front corners take the tile's bottom edge and back
            // corners its top edge.
            _vertices[13] = new VertexPositionNormalTexture(topRightBack, normalTop, textureTopRightL);
            _vertices[14] = new VertexPositionNormalTexture(topLeftBack, normalTop, textureTopLeftL);
            _vertices[15] = new VertexPositionNormalTexture(topLeftFront, normalTop, textureBottomLeftL);
            _vertices[16] = new VertexPositionNormalTexture(topRightFront, normalTop, textureBottomRightL);
            _vertices[17] = new VertexPositionNormalTexture(topRightBack, normalTop, textureTopRightL);

            // Bottom face. 
            _vertices[18] = new VertexPositionNormalTexture(bottomLeftFront, normalBottom, textureTopLeftBac);
            // The bottom face uses sides row 3. Front corners take the tile's top edge and back
            // corners its bottom edge.
            _vertices[19] = new VertexPositionNormalTexture(bottomLeftBack, normalBottom, textureBottomLeftBac);
            _vertices[20] = new VertexPositionNormalTexture(bottomRightBack, normalBottom, textureBottomRightBac);
            _vertices[21] = new VertexPositionNormalTexture(bottomLeftFront, normalBottom, textureTopLeftBac);
            _vertices[22] = new VertexPositionNormalTexture(bottomRightBack, normalBottom, textureBottomRightBac);
            _vertices[23] = new VertexPositionNormalTexture(bottomRightFront, normalBottom, textureTopRightBac);

            // Left face.
            _vertices[24] = new VertexPositionNormalTexture(topLeftFront, normalLeft, textureTopRightT);
            // The left face uses sides row 4. Front corners take the tile's right edge and back
            // corners its left edge.
            _vertices[25] = new VertexPositionNormalTexture(bottomLeftBack, normalLeft, textureBottomLeftT);
            _vertices[26] = new VertexPositionNormalTexture(bottomLeftFront, normalLeft, textureBottomRightT);
            _vertices[27] = new VertexPositionNormalTexture(topLeftBack, normalLeft, textureTopLeftT);
            _vertices[28] = new VertexPositionNormalTexture(bottomLeftBack, normalLeft, textureBottomLeftT);
            _vertices[29] = new VertexPositionNormalTexture(topLeftFront, normalLeft, textureTopRightT);

            // Right face. 
            _vertices[30] = new VertexPositionNormalTexture(topRightFront, normalRight, textureTopLeftBot);
            // The right face uses sides row 5. Front corners take the tile's left edge and back
            // corners its right edge.
            _vertices[31] = new VertexPositionNormalTexture(bottomRightFront, normalRight, textureBottomLeftBot);
            _vertices[32] = new VertexPositionNormalTexture(bottomRightBack, normalRight, textureBottomRightBot);
            _vertices[33] = new VertexPositionNormalTexture(topRightBack, normalRight, textureTopRightBot);
            _vertices[34] = new VertexPositionNormalTexture(topRightFront, normalRight, textureTopLeftBot);
            _vertices[35] = new VertexPositionNormalTexture(bottomRightBack, normalRight, textureBottomRightBot);

            // Set only after all 36 entries are written, so an exception earlier in the build,
            // such as a missing texture, leaves the flag false and the next draw tries again.
            isConstructed = true;
        }
        /// <summary>
        /// Ascending by camdist, so a List.Sort puts the smallest camdist first. Being virtual, a
        /// subclass can replace this order.
        /// </summary>
        public virtual int CompareTo(ManualCube b) {
            return this.camdist.CompareTo(b.camdist);
        }
    }
}
