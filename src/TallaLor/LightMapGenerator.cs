/*
 * Builds the geometry for one light's shadows and walls and prepares the effects that draw it.
 * PrepareShadowVerts walks the blocking segments around a light, builds the shadow outline,
 * records marker state in shadowMarkers and writes triangle indices. DrawShadow then copies those
 * vertices, in all_short_indexes order, into the shared vertex_buffer. DrawBox writes six-vertex
 * wall quads into the same buffer, dimmed by distance from the light, and PreparePolygonDraw sets
 * the view, projection and shader parameters. The static dictionaries must already hold an entry
 * for every point these methods look up.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using RPG;
using Common;

namespace TallaLor
{
    internal sealed partial class LightMapGenerator
    {

        /// <summary>
        /// Set by PreparePolygonDraw and passed to effect; the view moves the light to the origin.
        /// </summary>
        static Matrix viewMatrix;
        static Matrix projectionMatrix;
        static VertexDeclaration vertexDeclaration;
        /// <summary>
        /// shadowTex, baseLight and effect must all be assigned before PreparePolygonDraw runs,
        /// because it hands them to the effects.
        /// </summary>
        public static Texture2D shadowTex;
        public static Texture2D baseLight;
        public static BasicEffect effect;
        /// <summary>
        /// Turns the segments facing the light into a closed shadow outline in verticesOut, writes
        /// triangle indices into indicesOut starting at slot 0, and refills all_short_indexes with
        /// each vertex's wrapped original index. indicesOut must be long enough for three entries
        /// per emitted triangle.
        /// </summary>
        static void PrepareShadowVerts(LightSource light, List<Segment> lines, Segment cull, ref Vector2 cameraOrigin, ref Vector2 cameraResolution, short[] indicesOut, out List<Microsoft.Xna.Framework.Vector3> verticesOut)
        {

            verticesOut = new List<Microsoft.Xna.Framework.Vector3>();
            // An empty segment list returns an empty vertex list before all_short_indexes is
            // cleared, so that list keeps what the previous call left in it.
            if (lines.Count == 0) return;
            Vector2 intersection;
            Vector2 leftHit = new Vector2(0, 0);
            Vector2 rightHit = new Vector2(0, 0);
            int indx_out_index = 0;
            all_short_indexes.Clear();
            for (int i = 0; i < lines.Count; i++)
            {
                Segment line = lines[i];
                // Skips segments with block.height of 1 or more, and segments with an endpoint at Y
                // of -1 or below.
                if (line.block.height >= 1 || line.start.Y <= -1 || line.end.Y <= -1) continue;
                // A segment that crosses the cull line is cut there: its start becomes the
                // crossing point, truncated to whole pixels, and its end is kept.
                if (Segment.intersects(line, cull, out intersection))
                {

                    line = new Segment(new Point((int)intersection.X, (int)intersection.Y), line.end);
                }
                // Both vectors point from a segment endpoint to the light, so the angle below is
                // the turn from the start direction to the end direction as seen from the light.
                Vector2 linevec = new Vector2(light.sprite.position.X, light.sprite.position.Y) - new Vector2(line.start.X, line.start.Y);
                Vector2 endvec = new Vector2(light.sprite.position.X, light.sprite.position.Y) - new Vector2(line.end.X, line.end.Y);
                float angle = (float)Math.Atan2(endvec.Y, endvec.X) - (float)Math.Atan2(linevec.Y, linevec.X);
                float period = (float)(2 * Math.PI);
                // The remainder keeps the sign of the difference, so a negative turn is moved into
                // the range 0 to 2π. For example, a difference of -π/2 becomes 3π/2, which then
                // sets flip.
                angle = angle % period;
                if (angle < 0) angle += period;
                // flip is true when the turn is greater than π, which tells which way the segment
                // winds round the light.
                bool flip = (angle > Math.PI);

                // The first kept segment adds both of its ends, start then end, or end then start
                // when flip is set. Each later segment adds only one end.
                if (verticesOut.Count == 0)
                {
                    // Add a starting shadow vertex for each end point
                    for (int j = 0; j < 2; j++)
                    {
                        Vector2 vertex = (j == (flip ? 1 : 0) ? line.start : line.end);
                        // The indexer, unlike TryGetValue, throws KeyNotFoundException unless this
                        // point already has a marker.
                        shadowMarkers[vertex].addedIndex = verticesOut.Count;
                        verticesOut.Add(new Microsoft.Xna.Framework.Vector3(vertex, 1));
                    }
                }
                else
                {
                    // A flipped segment adds its start; any other segment adds its end.
                    Vector2 vertex = (flip ? line.start : line.end);
                    shadowMarkers[vertex].addedIndex = verticesOut.Count;
                    verticesOut.Add(new Microsoft.Xna.Framework.Vector3(vertex, 1));
                }

                if (flip)
                {
                    // Compares this segment with createdPoly, the last polygon edge. If the
                    // current segment is shorter, both of its ends are marked as used by two
                    // triangles.
                    float lastLineLength = Vector2.Distance(createdPoly.start, createdPoly.end);
                    float curLineLength = Vector2.Distance(line.start, line.end);
                    if (curLineLength < lastLineLength)
                    {
                        for (int endIdx = 0; endIdx < 2; endIdx++)
                        {
                            // Every hit point needs an added marker when it is used twice
                            Vector2 endPoint = (endIdx == 0 ? line.start : line.end);
                            shadowMarkers[endPoint].markerCount = 2;
                        }
                    }
                    // The hit point is the segment's start when the current segment is the longer
                    // one, and its end otherwise. A hit point with no marker yet is given one with
                    // addedIndex -1.
                    leftHit = (lastLineLength < curLineLength ? line.start : line.end);
                    if (!shadowMarkers.TryGetValue(leftHit, out currentlyLeftShadow))
                    {
                        shadowMarkers[leftHit] = new IndexArray();
                        shadowMarkers[leftHit].addedIndex = -1;
                    }
                }
                else
                {
                    // Works like the flipped branch, but the result goes to rightHit and
                    // currentlyRightShadow.
                    float lastLineLength = Vector2.Distance(createdPoly.start, createdPoly.end);
                    float curLineLength = Vector2.Distance(line.start, line.end);
                    if (curLineLength < lastLineLength)
                    {
                        for (int endIdx = 0; endIdx < 2; endIdx++)
                        {
                            // Every hit point needs an added marker when it is used twice
                            Vector2 endPoint = (endIdx == 0 ? line.start : line.end);
                            shadowMarkers[endPoint].markerCount = 2;
                        }

                    }
                    rightHit = (lastLineLength < curLineLength ? line.start : line.end);
                    if (!shadowMarkers.TryGetValue(rightHit, out currentlyRightShadow))
                    {
                        shadowMarkers[rightHit] = new IndexArray();
                        shadowMarkers[rightHit].addedIndex = -1;
                    }
                }

            }

            // Second pass: each vertex's original index, wrapped at MAX_POLY_VERTS, is added to
            // all_short_indexes, so an original index of 70 is stored as 6. vertexOrigIndices must
            // hold every vertex (with Z of 1), or the lookup throws.
            for (int i = 0; i < verticesOut.Count; i++)
            {
                short vertexIndex = (short)(vertexOrigIndices[verticesOut[i]] % MAX_POLY_VERTS);

                all_short_indexes.Add(vertexIndex);

                // With fewer than three vertices, only the indices are recorded and no triangles
                // are written.
                if (verticesOut.Count < 3) continue;

                // Neighbours wrap round: the last vertex's next is 0, and the first vertex's
                // previous is the last one.
                int nextIndex = (i + 1 == verticesOut.Count ? 0 : i + 1);
                int prevIndex = (i - 1 == -1 ? verticesOut.Count - 1 : i - 1);
                // Marker types are looked up by position in verticesOut, so Added means the vertex
                // was added at exactly this slot.
                MarkerType nextMarkerType = shadowMarkers[new Vector2(verticesOut[nextIndex].X, verticesOut[nextIndex].Y)].getMarkerType(nextIndex);
                MarkerType thisMarkerType = shadowMarkers[new Vector2(verticesOut[i].X, verticesOut[i].Y)].getMarkerType(i);
                MarkerType prevMarkerType = shadowMarkers[new Vector2(verticesOut[prevIndex].X, verticesOut[prevIndex].Y)].getMarkerType(prevIndex);
                // An Added vertex always starts a triangle with its two neighbours. Their order
                // swaps when the next position is below this vertex's wrapped original index.
                // indicesOut receives the unwrapped original indices.
                if (thisMarkerType == MarkerType.Added)
                {
                    // Triangle where this is origin
                    indicesOut[indx_out_index++] = vertexOrigIndices[verticesOut[i]];
                    indicesOut[indx_out_index++] = vertexOrigIndices[verticesOut[nextIndex >= vertexIndex ? nextIndex : prevIndex]];
                    indicesOut[indx_out_index++] = vertexOrigIndices[verticesOut[nextIndex >= vertexIndex ? prevIndex : nextIndex]];
                }
                else if (thisMarkerType == MarkerType.Repeated)
                {
                    // A Repeated vertex starts the same triangle only when a neighbour is Added,
                    // the only type left once Normal and Repeated are excluded. A Normal vertex
                    // emits nothing.
                    if (nextMarkerType != MarkerType.Normal && nextMarkerType != MarkerType.Repeated)
                    {
                        indicesOut[indx_out_index++] = vertexOrigIndices[verticesOut[i]];
                        indicesOut[indx_out_index++] = vertexOrigIndices[verticesOut[nextIndex >= vertexIndex ? nextIndex : prevIndex]];
                        indicesOut[indx_out_index++] = vertexOrigIndices[verticesOut[nextIndex >= vertexIndex ? prevIndex : nextIndex]];
                    }
                    else if (prevMarkerType != MarkerType.Normal && prevMarkerType != MarkerType.Repeated)
                    {
                        indicesOut[indx_out_index++] = vertexOrigIndices[verticesOut[i]];
                        indicesOut[indx_out_index++] = vertexOrigIndices[verticesOut[nextIndex >= vertexIndex ? nextIndex : prevIndex]];
                        indicesOut[indx_out_index++] = vertexOrigIndices[verticesOut[nextIndex >= vertexIndex ? prevIndex : nextIndex]];
                    }
                }
            }
        }
        /// <summary>
        /// Sets up the BasicEffect and the lightmap shader for one light; rotationHack is passed to
        /// the shader unchanged.
        /// </summary>
        private static void PreparePolygonDraw(RenderTarget2D lightTarget, Effect displayLightmapEffect, LightSource light, float rotationHack)
        {
            Color lightColor = new Color(light.color, 1f);
            // Keeps only the first element of the VertexPositionColor layout.
            vertexDeclaration = new VertexDeclaration(VertexPositionColor.VertexDeclaration.GetVertexElements()[0]);
            #region TextureLighting
            // Directional Light
            viewMatrix = Matrix.CreateTranslation(new Vector3(-light.sprite.position.X, -light.sprite.position.Y, -light.sprite.position.Z));
            // Orthographic projection over the target's size in pixels, covering depths 1 to 200
            // in front of the light.
            projectionMatrix = Matrix.CreateOrthographic((float)lightTarget.Width, (float)lightTarget.Height, 1.0f, 200.0f);

            effect.View = viewMatrix;
            effect.Projection = projectionMatrix;

            effect.EnableDefaultLighting();
            // Per channel this is the light colour minus 50/255. A full channel of 1 gives about
            // 0.80, and a channel below about 0.2 goes negative.
            effect.AmbientLightColor = (-100f * new Vector3(0.5f, 0.5f, 0.5f) + lightColor.ToVector3() * 255f) / 255f;

            effect.TextureEnabled = false;
            // Directional Lighting
            effect.DirectionalLight0.DiffuseColor = new Vector3(0.5f, 0.5f, 0.5f);
            effect.DirectionalLight0.Direction = new Vector3(0, 0, 1);
            effect.DirectionalLight1.Direction = new Vector3(-0.5f, -0.5f, -0.5f);

            effect.SpecularPower = 1.0f;

            // Each of these names must exist in displayLightmapEffect: a missing parameter indexes
            // to null, and SetValue then throws NullReferenceException.
            displayLightmapEffect.Parameters["lightMask"].SetValue(lightTarget);
            displayLightmapEffect.Parameters["shadowTex"].SetValue(shadowTex);
            displayLightmapEffect.Parameters["lightColorTex"].SetValue(baseLight);
            displayLightmapEffect.Parameters["cameraPosition"].SetValue(new Vector2(light.sprite.Screen_Position.X, light.sprite.Screen_Position.Y));
            displayLightmapEffect.Parameters["cameraResolution"].SetValue(new Vector2(lightTarget.Width, lightTarget.Height));
            displayLightmapEffect.Parameters["XScale"].SetValue(1f);
            displayLightmapEffect.Parameters["rotationHack"].SetValue(rotationHack);

            #endregion
        }

        /// <summary>
        /// Appends the vertices named by all_short_indexes, in that order, to vertex_buffer
        /// starting at i3d, moved into camera space. i3d is not reset here, so each call adds after
        /// the previous one.
        /// </summary>
        private static void DrawShadow(List<Microsoft.Xna.Framework.Vector3> vertices, Effect displayLightmapEffect, ref Vector2 cameraOrigin, ref Vector2 cameraResolution, int PosZ, Color lightColor)
        {
            MyVertexPositionColor vp;
            for (short i = 0; i < all_short_indexes.Count; i++)
            {
                // Stops the whole copy, not just this vertex, at the first index past the vertex
                // list.
                if(all_short_indexes[i] >= vertices.Count)
                {
                    return;
                }
                try
                {
                    // A negative index throws here; the message is traced and the copy ends.
                    vp = new MyVertexPositionColor(vertices[all_short_indexes[i]], lightColor);
                }
                catch(Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                    return;
                }

                // Vertices made by PrepareShadowVerts have a Z of 1, so they end at PosZ + 1. The
                // cameraOrigin used here is the parameter, not the static field.
                vp.pos += new Microsoft.Xna.Framework.Vector3(-cameraOrigin.X, -cameraOrigin.Y, PosZ);

                vertex_buffer[i3d++] = vp;
            }
        }
        /// <summary>
        /// Pairs a vertex with the vertex_buffer slot reserved for it, so DrawBox can write the
        /// vertex back after recolouring it.
        /// </summary>
        class IndexedVertex
        {
            public MyVertexPositionColor vp;
            public int id;
            public IndexedVertex(MyVertexPositionColor vp, int id)
            {
                this.vp = vp;
                this.id = id;
            }
        }
        /// <summary>
        /// Emits six vertices (two triangles) per segment, making a wall quad raised by block.height,
        /// then dims each vertex by its distance from the light.
        /// </summary>
        private static void DrawBox(Effect displayLightmapEffect, List<Segment> blockingSegments, int Drawing_PosZ, Texture2D imgtexture, float texture_scale, int tex_offset, LightSource light, Color lightColor)
        {
            // A null texture falls back to the last non-null one seen; until a non-null texture
            // has been passed, the shader receives null.
            if (oldImgTexture == null)
            {
                oldImgTexture = imgtexture;
            }
            if (imgtexture == null)
            {
                imgtexture = oldImgTexture;
            }
            oldImgTexture = imgtexture;
            displayLightmapEffect.Parameters["diffuseTexture"].SetValue(imgtexture);
            for (int i = 0; i < blockingSegments.Count; i++)
            {
                Segment zone = blockingSegments[i];
                float distance_from_light = 0;
                // Both dimming limits grow with the number of segments. With 10 segments, full
                // brightness holds up to 20 and full dark starts above 80.
                float distance_from_light_max_target = blockingSegments.Count * 8;
                float distance_from_light_max = blockingSegments.Count * 2;

                Color colore;
                // The two triangles are (top start, top end, bottom start) and (bottom start, top
                // end, bottom end), in camera space with coordinates truncated to whole pixels.
                // Each vertex reserves the next vertex_buffer slot, even if that slot is never
                // written.
                IndexedVertex[] vertices = new IndexedVertex[]{
                        new IndexedVertex(new MyVertexPositionColor(new Microsoft.Xna.Framework.Vector3((int) (zone.start.X - cameraOrigin.X), (int) (zone.start.Y - zone.block.height - cameraOrigin.Y), Drawing_PosZ), lightColor), vertex_buffer.Index++),
                        new IndexedVertex(new MyVertexPositionColor(new Microsoft.Xna.Framework.Vector3((int) (zone.end.X - cameraOrigin.X), (int) (zone.end.Y - zone.block.height - cameraOrigin.Y), Drawing_PosZ), lightColor), vertex_buffer.Index++),
                        new IndexedVertex(new MyVertexPositionColor(new Microsoft.Xna.Framework.Vector3((int) (zone.start.X - cameraOrigin.X), (int) (zone.start.Y - cameraOrigin.Y), Drawing_PosZ), lightColor), vertex_buffer.Index++),
                        new IndexedVertex(new MyVertexPositionColor(new Microsoft.Xna.Framework.Vector3((int) (zone.start.X - cameraOrigin.X), (int) (zone.start.Y - cameraOrigin.Y), Drawing_PosZ), lightColor), vertex_buffer.Index++),
                        new IndexedVertex(new MyVertexPositionColor(new Microsoft.Xna.Framework.Vector3((int) (zone.end.X - cameraOrigin.X), (int) (zone.end.Y - zone.block.height - cameraOrigin.Y), Drawing_PosZ), lightColor), vertex_buffer.Index++),
                        new IndexedVertex(new MyVertexPositionColor(new Microsoft.Xna.Framework.Vector3((int) (zone.end.X - cameraOrigin.X), (int) (zone.end.Y - cameraOrigin.Y), Drawing_PosZ), lightColor), vertex_buffer.Index++),

                        
                    };

                #region TextureCoordSetting
                for (int j = 0; j < vertices.Length; j++)
                {
                    IndexedVertex indexed = vertices[j];
                    MyVertexPositionColor vertex = indexed.vp;
                    float world_y = (int)(vertex.pos.Y + cameraOrigin.Y);
                    // Vertices farther than light.height from the light's Y are skipped, which
                    // leaves their reserved slot unwritten.
                    if (Math.Abs(light.sprite.position.Y - world_y) > light.height) continue;
                    int PointZ = Drawing_PosZ;
                    // Adds the camera offset back to get map coordinates; only X and Y are used
                    // below.
                    Vector3 Zone_Position = vertex.pos + new Microsoft.Xna.Framework.Vector3(cameraOrigin.X, cameraOrigin.Y, -PointZ);
                    // The result is 16 times the squared map distance, so a vertex 2 pixels from
                    // the light gives 64.
                    distance_from_light = 4 * (float)Math.Sqrt((Zone_Position.Y - light.sprite.position.Y) * (Zone_Position.Y - light.sprite.position.Y) + (Zone_Position.X - light.sprite.position.X) * (Zone_Position.X - light.sprite.position.X)); distance_from_light *= distance_from_light;
                    if (distance_from_light > distance_from_light_max)
                    {
                        // Fades linearly from white to black between the two limits. With limits
                        // 20 and 80, a value of 64 gives (80-64)/(80-20)*255 = 68 per channel.
                        colore = new Color((int)MathHelper.Clamp((distance_from_light_max_target - distance_from_light) / (distance_from_light_max_target - distance_from_light_max) * 255, 0, 255),
                                        (int)MathHelper.Clamp((distance_from_light_max_target - distance_from_light) / (distance_from_light_max_target - distance_from_light_max) * 255, 0, 255),
                                        (int)MathHelper.Clamp((distance_from_light_max_target - distance_from_light) / (distance_from_light_max_target - distance_from_light_max) * 255, 0, 255),
                                        255);
                    }
                    else
                        colore = new Color(1f, 1f, 1f, 1f);
                    // Beyond the far limit the vertex is fully dark.
                    if (distance_from_light > distance_from_light_max_target)
                    {
                        colore = Color.Black;
                    }
                    // The computed colour replaces lightColor, and the vertex is written back to
                    // its reserved slot.
                    vertex.col = colore;
                    vertex_buffer[indexed.id] = vertex;
                }
                #endregion
            }
        }


        /// <summary>
        /// The next vertex_buffer slot that DrawShadow writes; DrawBox uses vertex_buffer.Index
        /// instead, and both index the same buffer.
        /// </summary>
        public static int i3d = 0;
        private static Texture2D oldImgTexture;

        /// <summary>
        /// The top-left of the area the light map covers, in map pixels.
        /// </summary>
        static Vector2 cameraOrigin;

        /// <summary>
        /// Most vertices of one shadow polygon; larger indices wrap round.
        /// </summary>
        const int MAX_POLY_VERTS = 64;

        /// <summary>
        /// Keyed by exact Vector2 equality, so a point must match bit for bit to find its marker.
        /// </summary>
        static readonly Dictionary<Vector2, IndexArray> shadowMarkers = new Dictionary<Vector2, IndexArray>();
        /// <summary>
        /// Set by TryGetValue in PrepareShadowVerts, and left null when the hit point had no
        /// marker.
        /// </summary>
        static IndexArray currentlyLeftShadow;
        static IndexArray currentlyRightShadow;
        /// <summary>
        /// The last polygon edge made.
        /// </summary>
        static Segment createdPoly;
        /// <summary>
        /// Index of each shadow vertex in the vertex list it came from.
        /// </summary>
        static readonly Dictionary<Vector3, short> vertexOrigIndices = new Dictionary<Vector3, short>();
        /// <summary>
        /// Refilled by PrepareShadowVerts and read by DrawShadow, so DrawShadow must run after it.
        /// </summary>
        static readonly List<short> all_short_indexes = new List<short>();
        /// <summary>
        /// Shared by DrawBox and DrawShadow across calls; nothing in this class clears it.
        /// </summary>
        static readonly VertexStore vertex_buffer = new VertexStore();

        /// <summary>
        /// A vertex with its colour; pos is a field so it can be moved in place.
        /// </summary>
        struct MyVertexPositionColor
        {
            public Vector3 pos;
            public Color col;

            public MyVertexPositionColor(Vector3 pos, Color col)
            {
                this.pos = pos;
                this.col = col;
            }
        }

        /// <summary>
        /// The vertices of the light's walls and shadows, growing as they are written; Index is the
        /// next free slot.
        /// </summary>
        sealed class VertexStore
        {
            /// <summary>
            /// Only callers such as DrawBox advance this; the setter does not move it.
            /// </summary>
            public int Index;
            readonly List<MyVertexPositionColor> vertices = new List<MyVertexPositionColor>();

            public MyVertexPositionColor this[int i]
            {
                get
                {
                    return vertices[i];
                }
                set
                {
                    // Writing past the end pads the list with default vertices up to the slot, so
                    // slots can be filled out of order. Reading past the end throws.
                    while (vertices.Count <= i)
                        vertices.Add(new MyVertexPositionColor());
                    vertices[i] = value;
                }
            }
        }

        enum MarkerType
        {
            Added,
            Repeated,
            Normal,
        }

        /// <summary>
        /// What the shadow outline holds at one hit point: the index it was added at in the vertex
        /// list (-1 if not added) and how many triangles use it.
        /// </summary>
        sealed class IndexArray
        {
            public int addedIndex = -1;
            public int markerCount = 1;

            /// <summary>
            /// Added at the vertex it was added at, Repeated at a point two triangles share, else
            /// Normal.
            /// </summary>
            public MarkerType getMarkerType(int index)
            {
                // Added is checked first, so a vertex at its added slot reports Added even when
                // markerCount is 2.
                if (addedIndex == index)
                    return MarkerType.Added;
                if (markerCount > 1)
                    return MarkerType.Repeated;
                return MarkerType.Normal;
            }
        }
    }
}
