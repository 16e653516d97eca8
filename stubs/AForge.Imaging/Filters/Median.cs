// Stand-in for AForge.Imaging.Filters.Median (AForge.NET): each colour byte becomes the median of its square
// neighbourhood (3 by 3; at the edges, of the neighbours that exist). It smooths out
// speckle noise while keeping edges.
using System;
using System.Drawing;

namespace AForge.Imaging.Filters
{
    public sealed class Median
    {
        /// <summary>
        /// The window is fixed at 3 by 3 in this stub, unlike AForge.NET's Median, whose window
        /// size can be set through its constructor or its Size property.
        /// </summary>
        private const int WindowSize = 3;

        public Median()
        {
        }

        public Bitmap Apply(Bitmap image)
        {
            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            PixelData source = PixelData.Read(image);
            PixelData result = PixelData.Blank(source.Width, source.Height, source.Format);
            int radius = WindowSize / 2;
            var window = new byte[WindowSize * WindowSize];
            for (int y = 0; y < source.Height; y++)
            {
                for (int x = 0; x < source.Width; x++)
                {
                    int resultOffset = result.Offset(x, y);
                    for (int c = 0; c < source.BytesPerPixel; c++)
                    {
                        if (c >= source.ColorBytes)
                        {
                            result.Bytes[resultOffset + c] = source.Bytes[source.Offset(x, y) + c];
                            continue;
                        }

                        int count = 0;
                        for (int dy = -radius; dy <= radius; dy++)
                        {
                            int ny = y + dy;
                            if (ny < 0 || ny >= source.Height)
                            {
                                continue;
                            }

                            for (int dx = -radius; dx <= radius; dx++)
                            {
                                int nx = x + dx;
                                if (nx >= 0 && nx < source.Width)
                                {
                                    window[count++] = source.Bytes[source.Offset(nx, ny) + c];
                                }
                            }
                        }

                        Array.Sort(window, 0, count);
                        result.Bytes[resultOffset + c] = window[count / 2];
                    }
                }
            }

            return result.ToBitmap(image);
        }
    }
}
