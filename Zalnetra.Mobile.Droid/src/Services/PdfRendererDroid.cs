/*
 * Rasterizes PDF bytes with the Apitron Document API into ARGB bitmaps. It can stack all pages
 * into one PNG stream, or return one PNG per page together with its pixel size. It also estimates
 * the whole document's size from the first page. Each method reads the document from a
 * MemoryStream over the input bytes. Returned PNG streams are rewound to position zero and left
 * open for the caller to read and dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Graphics;
using Apitron.PDF.Rasterizer;
using Apitron.PDF.Rasterizer.Configuration;
using Zalnetra.Mobile.Common.Entities;
using Zalnetra.Mobile.Services;

namespace Zalnetra.Mobile.Droid.Services
{
    public class PdfRendererDroid : IPdfRenderer
    {
        /// <summary>
        /// Pages render at their nominal width and height cast to int, so fractional sizes are
        /// truncated rather than rounded.
        /// </summary>
        public Stream RenderToStream(byte[] documentData)
        {
            using (var ms = new MemoryStream(documentData))
            {
                var pageBitmaps = new List<Bitmap>();
                using (var document = new Document(ms, null))
                {
                    for (var i = 0; i < document.Pages.Count; i++)
                    {
                        var width = (int) document.Pages[i].Width;
                        var height = (int) document.Pages[i].Height;
                        var bitmap = Bitmap.CreateBitmap(document.Pages[i].RenderAsInts(width,
                                height, new RenderingSettings(), null),
                            width, height, Bitmap.Config.Argb8888);
                        pageBitmaps.Add(bitmap);
                    }
                }
                
                // Combining after the document is disposed works because each page was already
                // copied into a standalone Android bitmap.
                var combinedBitmap = CombineImageIntoOne(pageBitmaps);
                var outputStream = new MemoryStream();
                combinedBitmap.Compress(Bitmap.CompressFormat.Png, 100, outputStream);
                // Compress leaves the position at the end, and without this rewind a reader would
                // see an empty stream.
                outputStream.Position = 0;
                return outputStream;
            }
        }
        
        
         /// <summary>
         /// Builds a canvas as wide as the widest page and as tall as all pages plus a 6-pixel gap
         /// above each. The fill is light gray, so the gaps and the space right of narrower pages
         /// stay gray, and pages are drawn left-aligned. Example: pages 600x800 and 500x800 give
         /// 600x1612.
         /// </summary>
         private Bitmap CombineImageIntoOne(List<Bitmap> pageBitmaps)
        {
            int topPadding = 6;
            int w = 0, h = 0;

            for (int i = 0; i < pageBitmaps.Count; i++)
            {
                if (pageBitmaps[i].Width > w)
                    w = pageBitmaps[i].Width;
                
                h += pageBitmaps[i].Height;
            }
            
            h += pageBitmaps.Count * topPadding;

            Bitmap combinedBitmap = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(combinedBitmap);
            canvas.DrawColor(Color.LightGray);

            int top = 0;
            for (int i = 0; i < pageBitmaps.Count; i++)
            {
                top += topPadding;
                canvas.DrawBitmap(pageBitmaps[i], 0f, top, null);
                top += pageBitmaps[i].Height;
            }
            return combinedBitmap;
        }


        /// <summary>
        /// Assumes every page matches the first: height is the first page's height times the page
        /// count. Example: 3 pages of height 792 give 2376, without the padding RenderToStream
        /// adds.
        /// </summary>
        public (double width, double height) GetPdfSize(byte[] documentData)
        {
            double height = 0;
            double width = 0;
             using (var ms = new MemoryStream(documentData))
                {
                    using (var document = new Document(ms, null))
                    {
                        height = document.Pages[0].Height * document.Pages.Count;
                        width =  document.Pages[0].Width;
                    }
                }
             return (width, height);
        }


        /// <summary>
        /// Null input returns null. Any exception during parsing or rendering is reported to App
        /// Center Crashes and also yields null, so callers must handle null as well as an array.
        /// </summary>
        public ImageDetails[] RenderToImageDetails(byte[] documentData)
        {
            if (documentData == null)
                return null;

            try
            {
                var imageDetails = new List<ImageDetails>();
                using (var ms = new MemoryStream(documentData))
                {
                    using (var document = new Document(ms, null))
                    {
                        for (var i = 0; i < document.Pages.Count; i++)
                        {
                            // Pages render at double size. The int cast applies before the
                            // doubling, so a 612.5 x 792 page becomes 1224 x 1584, and those
                            // doubled pixel sizes are the Width and Height reported.
                            var width = (int) document.Pages[i].Width * 2;
                            var height = (int) document.Pages[i].Height * 2;
                            var bitmap = Bitmap.CreateBitmap(document.Pages[i].RenderAsInts(width,
                                    height, new RenderingSettings(), null),
                                width, height, Bitmap.Config.Argb8888);
                            // Each page gets its own stream, handed to the caller inside
                            // ImageDetails and not disposed here.
                            var outputStream = new MemoryStream();
                            bitmap.Compress(Bitmap.CompressFormat.Png, 100, outputStream);
                            outputStream.Position = 0;
                            var imageDetail = new ImageDetails
                            {
                                StreamData = outputStream,
                                Height = height,
                                Width = width
                            };
                            imageDetails.Add(imageDetail);
                        }
                    }

                    return imageDetails.ToArray();
                }
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }

            return null;
        }
    }
}
