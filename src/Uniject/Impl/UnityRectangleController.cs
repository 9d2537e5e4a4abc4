/*
 * Holds two separate states: a fill colour with a size for display, and a nullable pixel grid for
 * drawing that starts blank and is filled by Draw. The grid is row-major, indexed y * width + x,
 * and exists only after PrepareForDrawing. Checkpoints copy the whole grid so a later stroke can
 * be rolled back.
 */
using System;
using Lanvania.Common;
using Lanvania.Interface.Sprites;

namespace Uniject.Impl
{
    /// <summary>
    /// A solid colour rectangle; prepared for drawing, it holds the pixels painted on it.
    /// </summary>
    public class UnityRectangleController : UnitySpriteController, IRectangleDrawingController
    {
        /// <summary>
        /// Empty until PrepareForDrawing; before then the width is 0, so PixelAt returns null for
        /// every point.
        /// </summary>
        private Color?[] _pixels = new Color?[0];
        private Color?[] _checkpoint = new Color?[0];

        public Color Color { get; private set; }
        public int TextureWidth { get; private set; }
        public int TextureHeight { get; private set; }

        int IRectangleDrawingController.Width
        {
            get { return TextureWidth; }
        }

        int IRectangleDrawingController.Height
        {
            get { return TextureHeight; }
        }

        public void Initialize(int width, int height)
        {
            Resize(width, height);
        }

        public void Resize(int width, int height)
        {
            SetSize(width, height);
        }

        public void SetColor(Color color)
        {
            Color = color;
        }

        /// <summary>The colour painted at a pixel of the drawing, or null where nothing is.</summary>
        public Color? PixelAt(int x, int y)
        {
            // Coordinates outside the grid give null instead of throwing.
            return x < 0 || y < 0 || x >= TextureWidth || y >= TextureHeight ? null : _pixels[y * TextureWidth + x];
        }

        public void PrepareForDrawing(int width, int height)
        {
            TextureWidth = width;
            TextureHeight = height;
            // Both arrays restart blank, so any earlier drawing and any saved checkpoint are lost.
            _pixels = new Color?[width * height];
            _checkpoint = new Color?[width * height];
        }

        /// <summary>Paints a line of the given radius: discs along the segment, one pixel apart.</summary>
        public void Draw(Point begin, Point end, Color color, int radius)
        {
            // Uses one step per unit of distance, at least one, so consecutive discs overlap: a
            // 10-pixel segment stamps 11 discs, for i = 0 to 10, and a zero-length segment stamps
            // the begin point twice.
            var steps = Math.Max(1, (int)Math.Ceiling(begin.DistanceFrom(end)));
            for (int i = 0; i <= steps; i++)
            {
                var cx = begin.X + (end.X - begin.X) * i / steps;
                var cy = begin.Y + (end.Y - begin.Y) * i / steps;
                // Scans the disc's bounding square and paints only pixels within the radius of the
                // centre that also lie inside the grid.
                for (int y = (int)(cy - radius); y <= (int)(cy + radius); y++)
                {
                    for (int x = (int)(cx - radius); x <= (int)(cx + radius); x++)
                    {
                        if (x >= 0 && y >= 0 && x < TextureWidth && y < TextureHeight &&
                            (x - cx) * (x - cx) + (y - cy) * (y - cy) <= radius * radius)
                        {
                            _pixels[y * TextureWidth + x] = color;
                        }
                    }
                }
            }
        }

        public void SaveCheckpoint()
        {
            // Clone copies the array, so drawing after the checkpoint does not alter it.
            _checkpoint = (Color?[])_pixels.Clone();
        }

        public void RevertToCheckPoint()
        {
            // Reverting also clones, so the same checkpoint can be restored again later.
            _pixels = (Color?[])_checkpoint.Clone();
        }

        public void ResetToOriginal()
        {
            // Clears the drawing but keeps its size; the checkpoint stays as it was last saved.
            _pixels = new Color?[_pixels.Length];
        }
    }
}
