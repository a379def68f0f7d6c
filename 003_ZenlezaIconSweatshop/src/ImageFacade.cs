using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace Zenleza.IconSweatshop
{
    /// <summary>
    /// Provides a facade for access to the specific icons in the package.  This is the only "public" class is this assembly.
    /// All other classes are helpers used internally within this Assembly and they are all "internal".
    /// </summary>
    public static class ImageFacade
    {
        /// <summary>
        /// Shared by every caller and never cleared, so images live for the life of the process;
        /// Dictionary gives no locking, so calls from several threads need outside synchronisation.
        /// </summary>
        private static readonly Dictionary<string, Image> ImageCache = new Dictionary<string, Image>();

        /// <summary>
        /// Gets the requested Fugue icon.
        /// </summary>
        /// <param name="icon">
        /// A constant <see cref="String" /> value supplied by <see cref="FugueIcon" />
        /// </param>
        /// <returns>The requested <see cref="Image" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="icon" /> is <c>null</c>.</exception>
        /// <exception cref="FileNotFoundException">Thrown when the requested icon cannot be loaded from the assembly.</exception>
        public static Image GetIcon(string icon)
        {
            if (icon == null) { throw new ArgumentNullException("icon"); }

            Image i;
            // Callers get the same cached Image instance every time, so disposing or editing it
            // affects every later call for the same name.
            if (ImageCache.TryGetValue(icon, out i)) { return i; }

            // The resource is looked up in the assembly that calls this method, not in this one,
            // so the same name from two assemblies shares one cache entry.
            using (Stream s = Assembly.GetCallingAssembly().GetManifestResourceStream(icon))
            {
                if (s == null) { throw new FileNotFoundException("Cannot load resource.", icon); }
                // Image.FromStream needs its stream kept open for the life of the image, so a
                // copy independent of the stream is cached instead.
                using (Image loaded = Image.FromStream(s))
                {
                    i = new Bitmap(loaded);
                }
            }

            ImageCache.Add(icon, i);
            return i;
        }

        /// <summary>
        /// Returns a <see cref="Color"/> given Alpha, Hue (<c>0.0</c> through <c>360.0</c>), Saturation, and Brightness (<c>0.0</c> through <c>1.0</c>).
        /// </summary>
        public static Color ColorFromAhsb(int alpha, float hue, float saturation, float brightness)
        {
            // If saturation is 0, the color is a neutral white, gray or black, depending on the brightness.
            if (saturation == 0)
            {
                // Brightness outside 0..1 makes Convert.ToInt32 return a value beyond 0-255, and
                // Color.FromArgb then throws.
                return Color.FromArgb(alpha,
                    Convert.ToInt32(brightness * 255),
                    Convert.ToInt32(brightness * 255),
                    Convert.ToInt32(brightness * 255));
            }

            // Since saturation is not zero, we must figure out the color.  We need a few interim values based on a 360 degree color wheel.

            float x, y, z;

            // Above half brightness the largest channel is pushed toward 1 rather than scaled by 1
            // + saturation, so x stays within 0..1 for brightness and saturation in 0..1.
            if (0.5 < brightness)
            {
                x = brightness - (brightness * saturation) + saturation;
                z = brightness + (brightness * saturation) - saturation;
            }
            else
            {
                x = brightness + (brightness * saturation);
                z = brightness - (brightness * saturation);
            }
            // As the hue is measured on the angle of a color wheel, we get the sector position number.
            int h = (int)Math.Floor((double)(hue / 60));

            // Runs after h is taken from the unshifted hue, so hue 330 still gives sector 5 while
            // the value used below becomes -30, which /60 turns into -0.5.
            if (300 <= hue) { hue -= 360; }

            hue /= 60;

            // Shifts hue into the range -1..1 around the centre of its sector pair: with h = 0, 2
            // or 4 the offset is 0, 2 or 4, and hue 300-359 became -1..-0.0 above, so hue 330
            // gives -0.5 after this step.
            hue -= 2 * (float)Math.Floor((double)((h + 1f) % 6f / 2f));

            // The y value corresponds to the first derivative of the color if a RGB(x, z, x) model.
            if (h % 2 == 0)
            {
                // In even sectors the middle channel rises from z toward x as hue goes from 0 to
                // 1; in odd sectors it falls from z toward x as hue goes from -1 to 0.
                y = (hue * (x - z)) + z;
            }
            else
            {
                y = z - (hue * (x - z));
            }

            // Scaled values for RGB.
            int bi = Convert.ToInt32(x * 255);
            int gi = Convert.ToInt32(y * 255);
            int ri = Convert.ToInt32(z * 255);

            // Using h, we can determine the sector position in the hue, and from there we rearrange
            // x, y, and z to create a color in the model.
            switch (h)
            {
                // Each sector places the largest (bi), middle (gi) and smallest (ri) value into
                // different RGB channels; sector 0 and any h outside 1-5, such as from hue 360 or
                // higher, fall through to the red-dominant order below.
                case 1:
                    return Color.FromArgb(alpha, gi, bi, ri);
                case 2:
                    return Color.FromArgb(alpha, ri, bi, gi);
                case 3:
                    return Color.FromArgb(alpha, ri, gi, bi);
                case 4:
                    return Color.FromArgb(alpha, gi, ri, bi);
                case 5:
                    return Color.FromArgb(alpha, bi, ri, gi);
            }
            return Color.FromArgb(alpha, bi, gi, ri);
        }

        /// <summary>
        /// Recolors a bitmap <see cref="Image" /> using the specified <see cref="Color" />.
        /// </summary>
        /// <param name="bitmap">The <see cref="Bitmap" /> to recolor.</param>
        /// <param name="color">The recolor <see cref="Color" />.</param>
        /// <returns>The recolored <see cref="Bitmap" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="bitmap" /> is <c>null</c>.</exception>
        public static Bitmap RecolorImage(Bitmap bitmap, Color color)
        {
            if (bitmap == null) { throw new ArgumentNullException("bitmap"); }

            return RecolorImage(bitmap, color, 0);
        }

        /// <summary>
        /// Recolors a bitmap <see cref="Image" /> using the specified <see cref="Color" /> with the specified tolerance.
        /// </summary>
        /// <param name="bitmap">The <see cref="Bitmap" /> to recolor.</param>
        /// <param name="color">The recolor <see cref="Color" />.</param>
        /// <param name="tolerance">The tolerance in which to control the amount of recoloring performed.</param>
        /// <returns>The recolored <see cref="Bitmap" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="bitmap" /> is <c>null</c>.</exception>
        public static Bitmap RecolorImage(Bitmap bitmap, Color color, int tolerance)
        {
            if (bitmap == null) { throw new ArgumentNullException("bitmap"); }

            // Locks as 32bpp ARGB whatever the stored format, so the loop can always step four
            // bytes per pixel; the bitmap is changed in place and also returned.
            BitmapData bd = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            // Scan the image pixel by pixel and apply modifications based on red, green, and blue intensity.
            // Recolor neutral pixels and apply fading to brightly colored pixels.
            unsafe
            {
                byte* p = (byte*)(void*)bd.Scan0;

                // Stride can be wider than four bytes per pixel, so this padding is skipped at the
                // end of each row to reach the next row's first pixel.
                int nOffset = bd.Stride - (bd.Width * 4);

                for (int y = 0; y < bd.Height; ++y)
                {
                    for (int x = 0; x < bd.Width; ++x)
                    {
                        // The order of the pixels in an unsafe 32bit image array are: BGRA

                        int b = *(p + 0);
                        int g = *(p + 1);
                        int r = *(p + 2);
                        int a = *(p + 3);

                        // Only pixels where red exceeds both green and blue by at least tolerance
                        // change; with tolerance 0, pure grays (r = g = b) still pass, and a
                        // negative tolerance also admits pixels where red is lower.
                        if (r - g >= tolerance && r - b >= tolerance)
                        {
                            Color pixel = Color.FromArgb(a, r, g, b);

                            // Apply the source hue and value to the pixel.  Average the saturations to dim the combined color.
                            Color recolor = ColorFromAhsb(a, color.GetHue(), (((color.GetSaturation() * 2.0f) + pixel.GetSaturation()) / 3.0f), pixel.GetBrightness());

                            *(p + 0) = recolor.B;
                            *(p + 1) = recolor.G;
                            *(p + 2) = recolor.R;
                        }

                        p += 4;
                    }
                    p += nOffset;
                }
            }

            // Not reached if the loop throws, and the bits then stay locked.
            bitmap.UnlockBits(bd);
            return bitmap;
        }

        /// <summary>
        /// Decolors a bitmap <see cref="Image" />.
        /// </summary>
        /// <param name="bitmap">The <see cref="Bitmap" /> to recolor.</param>
        /// <returns>The recolored <see cref="Bitmap" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="bitmap" /> is <c>null</c>.</exception>
        public static Bitmap DecolorImage(Bitmap bitmap)
        {
            if (bitmap == null) { throw new ArgumentNullException("bitmap"); }

            return DecolorImage(bitmap, 0);
        }

        /// <summary>
        /// Decolors (desaturates into grayscale) a bitmap <see cref="Image" /> with the specified tolerance.
        /// </summary>
        /// <param name="bitmap">The <see cref="Bitmap" /> to decolor.</param>
        /// <param name="tolerance">The tolerance in which to control the amount of desaturating performed.</param>
        /// <returns>The decolored <see cref="Bitmap" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="bitmap" /> is <c>null</c>.</exception>
        public static Bitmap DecolorImage(Bitmap bitmap, int tolerance)
        {
            if (bitmap == null) { throw new ArgumentNullException("bitmap"); }

            BitmapData bd = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            // Scan the image pixel by pixel and apply modifications based on red, green, and blue intensity.
            // Recolor neutral pixels and apply fading to brightly colored pixels.
            unsafe
            {
                byte* p = (byte*)(void*)bd.Scan0;

                int nOffset = bd.Stride - (bd.Width * 4);

                for (int y = 0; y < bd.Height; ++y)
                {
                    for (int x = 0; x < bd.Width; ++x)
                    {
                        // The order of the pixels in an unsafe 32bit image array are: BGRA
                        int b = *(p + 0);
                        int g = *(p + 1);
                        int r = *(p + 2);
                        int a = *(p + 3);

                        // Same red-dominance test as in RecolorImage, so both methods pick the
                        // same pixels for a given tolerance.
                        if (r - g >= tolerance && r - b >= tolerance)
                        {
                            // With saturation 0, ColorFromAhsb returns brightness * 255 in all
                            // three channels, so the hue passed in has no effect.
                            Color pixel = Color.FromArgb(a, r, g, b);

                            // Remove the hue from the pixel starting with a saturation of 0.
                            Color decolor = ColorFromAhsb(a, pixel.GetHue(), 0, pixel.GetBrightness());

                            *(p + 0) = decolor.B;
                            *(p + 1) = decolor.G;
                            *(p + 2) = decolor.R;
                            *(p + 3) = decolor.A;
                        }

                        p += 4;
                    }
                    p += nOffset;
                }
            }

            bitmap.UnlockBits(bd);
            return bitmap;
        }
    }
}
