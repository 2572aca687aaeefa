/*
 * Turns raw image bytes into a GDI+ Image, optionally cropping first, and writes images to disk as
 * PNG. RecortarImagen redraws a chosen region into a new 72 dpi bitmap and returns it
 * JPEG-encoded.
 */
using System;

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Drawing2D;

namespace VelleLio.CFD.Generadores
{
    public class GeneradorImagenCBB
    {
        public Image CrearImagenDesdeBytes(byte[] byteArrayIn, bool cortarImagen = false)
        {
            if (cortarImagen)
            {                
                // Keeps source pixels 19 through 102 on each axis, dropping the outer margin
                // before the image is built.
                byteArrayIn = RecortarImagen(byteArrayIn, 84, 84, 19, 19);
            }

            // The stream stays open because GDI+ needs the source stream for the whole lifetime of
            // an Image created from it.
            MemoryStream stream = new MemoryStream(byteArrayIn);
            Image imageReturn = Image.FromStream(stream);            
            return imageReturn;
        }

        public static byte[] RecortarImagen(byte[] imageFile, int targetW, int targetH, int targetX, int targetY)
        {
            Image image = Image.FromStream(new MemoryStream(imageFile));

            Bitmap bitmap = new Bitmap(targetW, targetH, PixelFormat.Format24bppRgb);
            bitmap.SetResolution(72, 72);
            Graphics g = Graphics.FromImage(bitmap);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            // Copies the source rectangle at (targetX, targetY), of size targetW by targetH, onto
            // the bitmap at the origin at the same size, so no scaling happens.
            g.DrawImage(image, new Rectangle(0, 0, targetW, targetH), targetX, targetY, targetW, targetH, GraphicsUnit.Pixel);
            MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Jpeg);
            image.Dispose();
            bitmap.Dispose();
            g.Dispose();
            return stream.GetBuffer();
        }

        public void GrabarImagen(string ruta, Image imagen)
        {
            // A failed delete is ignored, which leaves Save to overwrite the file or raise the
            // error.
            if (File.Exists(ruta))
            {
                try
                {
                    File.Delete(ruta);
                }
                catch
                {
                }
            }
            imagen.Save(ruta, ImageFormat.Png);
            GC.Collect();
        }
    }
}
