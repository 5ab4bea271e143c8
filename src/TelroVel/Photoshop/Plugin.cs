namespace TelroVel.Photoshop
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;

    /// <summary>
    /// The plug-in's side of one export: the open document as PNG bytes, where it goes and who
    /// holds the licence, as the plug-in hands them in.
    /// </summary>
    public class Plugin
    {
        /// <summary>
        /// Bytes per pixel of the Bgra32 preview.
        /// </summary>
        public const int Channels = 4;

        private byte[] image;
        private string licenseeName;
        private string licenseeEmail;

        public Plugin(byte[] image, string fileName, Uri folder, string licenseeName, string licenseeEmail)
        {
            this.image = image;
            this.FileName = fileName;
            this.Folder = folder;
            this.licenseeName = licenseeName;
            this.licenseeEmail = licenseeEmail;
        }

        public string FileName { get; set; }

        public Uri Folder { get; set; }

        /// <summary>
        /// The file FileName inside Folder; a null Folder throws NullReferenceException.
        /// </summary>
        public Uri URL()
        {
            var folder = this.Folder.LocalPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return new Uri(folder + Path.DirectorySeparatorChar + this.FileName);
        }

        public string LicenseeName()
        {
            return this.licenseeName;
        }

        public string LicenseeEmail()
        {
            return this.licenseeEmail;
        }

        public string Version()
        {
            return Prefix.TELROVEL_VERSION;
        }

        /// <summary>
        /// Decodes the image off the caller's thread into rows of Width x Channels bytes, in B, G,
        /// R, A order. A background thread, so a window closed meanwhile keeps no process alive.
        /// </summary>
        public void Preview(Action<Exception> failed, Action<byte[], Size> succeeded)
        {
            Plugin.Run(true, failed, () =>
            {
                using (var bitmap = new Bitmap(new MemoryStream(this.image)))
                {
                    var size = bitmap.Size;
                    var rowLength = size.Width * Plugin.Channels;
                    var data = new byte[rowLength * size.Height];
                    var bits = bitmap.LockBits(new Rectangle(Point.Empty, size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    for (var row = 0; row < size.Height; row++)
                    {
                        Marshal.Copy(bits.Scan0 + (row * bits.Stride), data, row * rowLength, rowLength);
                    }

                    bitmap.UnlockBits(bits);
                    succeeded(data, size);
                }
            });
        }

        /// <summary>
        /// Writes the image to URL(), replacing a file that is there. A foreground thread, since
        /// the window closes and the plug-in may return before the write ends.
        /// </summary>
        public void Save(Action<Exception> failed, Action succeeded)
        {
            Plugin.Run(false, failed, () =>
            {
                File.WriteAllBytes(this.URL().LocalPath, this.image);
                succeeded();
            });
        }

        private static void Run(bool background, Action<Exception> failed, Action work)
        {
            var thread = new Thread(() =>
            {
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    failed(ex);
                }
            });
            thread.IsBackground = background;
            thread.Start();
        }
    }
}
