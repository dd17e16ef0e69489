/*
 * Writes a 34x32 image as one hex byte per line, feeds the program its answers through redirected
 * console input, runs its entry point, then reads back the JPEG and checks three pixels, which
 * only match if the image was turned 180 degrees.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Image_Post_Processing.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void WritesHexPixelsTurnedBy180DegreesAsJpeg()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string hexPath = Path.Combine(dir, "image.hex"), jpegPath = Path.Combine(dir, "image.jpeg");
            // 34x32 file (rows not a multiple of 4 bytes): first 16 rows red, last 16 rows green on the
            // left 18 pixels and blue on the right, then extra lines that must be ignored.
            var lines = from y in Enumerable.Range(0, 32)
                        from x in Enumerable.Range(0, 34)
                        from b in y < 16 ? new[] { "FF", "00", "00" } : x < 18 ? new[] { "00", "FF", "00" } : new[] { "00", "00", "FF" }
                        select b;
            File.WriteAllLines(hexPath, lines.Concat(new[] { "FF", "FF", "FF" }));
            // The answers are the hex path, width 34, height 32 and the output path, followed by
            // one more empty line.
            Console.SetIn(new StringReader(hexPath + "\n34\n32\n" + jpegPath + "\n\n"));
            Console.SetOut(new StringWriter());

            // The entry point takes a string array, so an empty one is passed.
            Assembly.Load("Image_Post_Processing").EntryPoint.Invoke(null, new object[] { new string[0] });

            using (var image = new Bitmap(jpegPath))
            {
                // Turning 180 degrees maps (x, y) to (33 - x, 31 - y), so (8, 8) reads source
                // pixel (25, 23), which is blue. (24, 8) reads (9, 23), which is green, and Lime
                // is pure 0,255,0. (16, 24) reads (17, 7), which is red.
                AssertNear(Color.Blue, image.GetPixel(8, 8));
                AssertNear(Color.Lime, image.GetPixel(24, 8));
                AssertNear(Color.Red, image.GetPixel(16, 24));
            }
            Directory.Delete(dir, true);
        }

        static void AssertNear(Color expected, Color actual)
        {
            // A tolerance of 40 per channel absorbs JPEG compression error.
            Assert.True(Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40,
                "expected " + expected + ", got " + actual);
        }
    }
}
