/*
 * Tests Plugin against a 2 by 1 PNG built in memory and fresh temporary folders. Preview and Save
 * call back from their own threads, so each test blocks in Await until one callback sets the
 * event, then checks what that callback handed over.
 */
namespace TelroVel.Photoshop.Tests
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Threading;
    using Xunit;

    public class PluginTests
    {
        private static byte[] Png()
        {
            using (var bitmap = new Bitmap(2, 1))
            using (var stream = new MemoryStream())
            {
                // These two pixels should come back from Preview as the bytes 30, 20, 10, 255 and
                // 60, 50, 40, 255, since the preview is in B, G, R, A order.
                bitmap.SetPixel(0, 0, Color.FromArgb(255, 10, 20, 30));
                bitmap.SetPixel(1, 0, Color.FromArgb(255, 40, 50, 60));
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static string TempFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Waits for either callback of Preview or Save; returns the exception that failed got, or
        /// null on success.
        /// </summary>
        private static Exception Await(Action<Action<Exception>, Action> start)
        {
            Exception error = null;
            using (var done = new ManualResetEvent(false))
            {
                // The failed callback stores the exception before setting the event, so the value
                // is in place once WaitOne returns; success only sets the event, leaving null.
                start(ex => { error = ex; done.Set(); }, () => done.Set());
                // The 30-second limit keeps a callback that never comes from hanging the run; a
                // timeout fails the assertion.
                Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
            }

            return error;
        }

        [Fact]
        public void PreviewHandsOnTheSizeAndBgraRows()
        {
            var plugin = new Plugin(Png(), "photo.png", new Uri(TempFolder()), "Ann", "ann@example.com");
            byte[] data = null;
            var size = Size.Empty;

            // The preview callback keeps data and size before signalling, so both are set once
            // Await returns.
            var error = Await((failed, succeeded) => plugin.Preview(failed, (d, s) => { data = d; size = s; succeeded(); }));

            Assert.Null(error);
            Assert.Equal(new Size(2, 1), size);
            Assert.Equal(new byte[] { 30, 20, 10, 255, 60, 50, 40, 255 }, data);
        }

        [Fact]
        public void PreviewOfBytesThatAreNoImageFails()
        {
            var plugin = new Plugin(new byte[] { 1, 2, 3 }, "photo.png", new Uri(TempFolder()), "Ann", "ann@example.com");

            Assert.NotNull(Await((failed, succeeded) => plugin.Preview(failed, (d, s) => succeeded())));
        }

        [Fact]
        public void SaveReplacesTheFileAtUrl()
        {
            var folder = TempFolder();
            // The trailing separator is trimmed by URL, giving folder plus separator plus
            // photo.png, which equals path.
            var plugin = new Plugin(Png(), "photo.png", new Uri(folder + Path.DirectorySeparatorChar), "Ann", "ann@example.com");
            var path = Path.Combine(folder, "photo.png");
            // The text is longer than the PNG, so the byte comparison also shows that no old
            // content is left past the image's end.
            File.WriteAllText(path, "older and longer than the image it is replaced by, surely");

            Assert.Equal(path, plugin.URL().LocalPath);
            Assert.Null(Await(plugin.Save));
            Assert.Equal(Png(), File.ReadAllBytes(path));
        }

        [Fact]
        public void SaveIntoAFolderThatDoesNotExistFails()
        {
            // The missing folder is never created, so WriteAllBytes throws on Save's thread and
            // the failed callback carries that exception back.
            var plugin = new Plugin(Png(), "photo.png", new Uri(Path.Combine(TempFolder(), "missing")), "Ann", "ann@example.com");

            Assert.IsType<DirectoryNotFoundException>(Await(plugin.Save));
        }

        [Fact]
        public void UrlWithoutAFolderThrowsNullReference()
        {
            var plugin = new Plugin(Png(), "photo.png", null, "Ann", "ann@example.com");

            Assert.Throws<NullReferenceException>(() => plugin.URL());
        }
    }
}
