/*
 * Prompts for a hex file, image size and output path, turns the file's first width*height*3 lines
 * into bytes, reverses them on little-endian machines, copies them row by row into a 24-bit bitmap
 * and saves it as JPEG.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Image_Post_Processing
{
    class Program
    {
        static void Main(string[] args)
        {
            string path,jpegPath;
            int width,height,strideWidth;
            Console.Write("Enter path of the hex file (include .hex extension): ");
            path=Console.ReadLine();
            Console.Write("Enter width of image in pixels: ");
            width = Convert.ToInt32(Console.ReadLine());
            Console.Write("Enter height of image in pixels: ");
            height = Convert.ToInt32(Console.ReadLine());
            Console.Write("Enter path for the processed image file (include .jpeg extension): ");
            jpegPath = Console.ReadLine();
            string[] FileLines = File.ReadAllLines(path);
            // Three bytes per pixel; the file needs at least this many lines or FileLines[i]
            // throws.
            int NoOfBytes = width * height * 3;
            byte[] HexFileByteArray = new byte[NoOfBytes];
            int NoOfChars;
            for (int i = 0; i < NoOfBytes; i++)
            {
                NoOfChars = FileLines[i].Length;
                for (int j = 0; j < NoOfChars; j += 2)
                {
                    // Each pass overwrites the same byte, so the line's last hex pair wins: "1A2B"
                    // gives 0x2B, "ABC" gives 0x0C, and an empty line leaves 0.
                    HexFileByteArray[i] = Convert.ToByte(FileLines[i].Substring(j, Math.Min(2, NoOfChars - j)), 16);
                }
            }
            if (BitConverter.IsLittleEndian)
                Array.Reverse(HexFileByteArray); 
            Bitmap bmpImage = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData bmpData = bmpImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            // The file's rows are width * 3 bytes; the bitmap's rows are padded to bmpData.Stride.
            strideWidth = width * 3;
            for (int y = 0; y < height; y++)
                Marshal.Copy(HexFileByteArray, y * strideWidth, bmpData.Scan0 + y * bmpData.Stride, strideWidth);
            bmpImage.UnlockBits(bmpData);
            try
            {
                bmpImage.Save(jpegPath, ImageFormat.Jpeg);
            }
            finally
            {
                // Runs even if saving throws.
                bmpImage.Dispose();
            }
            Console.WriteLine("Image Post-Processing Complete. Press enter to Continue... ");
            Console.ReadLine();
        }
    }
}
