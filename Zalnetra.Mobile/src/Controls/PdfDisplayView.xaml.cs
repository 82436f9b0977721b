/*
 * Shows PDF bytes inside a view whenever the byte array property changes. The work runs on a
 * background task and sets the two-way loading flag through the main thread. On iOS an injected
 * renderer gives the page size and image data, which fill a repeater sized to the screen width. On
 * other platforms the bytes go into an HTML page whose pdf.js script draws each page to a canvas
 * in a web view. Errors are reported and shown as an alert, then the loading flag is cleared.
 */
using Microsoft.AppCenter.Crashes;
using MvvmCross;
using Zalnetra.Mobile.Common.Entities;
using Zalnetra.Mobile.Controls.Zoom;
using Zalnetra.Mobile.Services;
using Zalnetra.Mobile.Tools;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Controls
{
    public partial class PdfDisplayView : ContentView
    {
        /// <summary>
        /// One-way input: setting it starts rendering through OnPropertyChanged.
        /// </summary>
        public static readonly BindableProperty PdfByteArrayProperty =
            BindableProperty.Create(propertyName: nameof(PdfByteArray), returnType: typeof(byte[]), declaringType: typeof(PdfDisplayView), defaultValue: null, BindingMode.OneWay);

        /// <summary>
        /// Two-way so the loading state set here flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsLoadingPdfProperty =
            BindableProperty.Create(propertyName: nameof(IsLoadingPdf), returnType: typeof(bool), declaringType: typeof(PdfDisplayView), defaultValue: false, BindingMode.TwoWay);

        /// <summary>
        /// Read once at construction and used only for the iOS sizing; Load asks for the width
        /// again.
        /// </summary>
        private float _screenWidth;

        public PdfDisplayView()
        {
            InitializeComponent();

            IScreenDetails screenDetails = Mvx.IoCProvider.Resolve<IScreenDetails>();
            _screenWidth = screenDetails.GetWidth();
        }

        public byte[] PdfByteArray
        {
            get => (byte[])GetValue(PdfByteArrayProperty);
            set => SetValue(PdfByteArrayProperty, value);
        }

        public bool IsLoadingPdf
        {
            get => (bool)GetValue(IsLoadingPdfProperty);
            set => SetValue(IsLoadingPdfProperty, value);
        }


        /// <summary>
        /// For the byte array the base notification waits until the awaited background task
        /// finishes; other properties go straight to the base call.
        /// </summary>
        protected override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if(propertyName == nameof(PdfByteArray))
            {
                await Task.Run(() =>
                {
                    // This local copy is what the renderer and Load receive.
                    var pdfArray = PdfByteArray;
                    // A null or empty array skips rendering and only clears the loading flag.
                    if (PdfByteArray?.Length > 0)
                    {
                        // Bound UI state is changed on the main thread because this code runs on a
                        // pool thread.
                        Device.BeginInvokeOnMainThread(() => IsLoadingPdf = true);

                        try
                        {
                            //Check if the current device is using iOS
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                IPdfRenderer renderer = Mvx.IoCProvider.Resolve<IPdfRenderer>();
                                (double Width, double Height) pdfSize = renderer.GetPdfSize(pdfArray);

                                // Keeps the page aspect ratio at screen width: for example, size
                                // 612 by 792 on a 375 wide screen gives 792 / 612 * 375 ≈ 485.3.
                                var finalHeight = (pdfSize.Height / pdfSize.Width) * _screenWidth;

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    RepeaterViewCtrl.HeightRequest = finalHeight;
                                    RepeaterViewCtrl.WidthRequest = _screenWidth;
                                });

                                // A null result leaves the repeater's previous items in place.
                                var streamArray = renderer.RenderToImageDetails(pdfArray);

                                if (streamArray != null)
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        RepeaterViewCtrl.ItemsSource = streamArray;
                                    });
                                }
                            }
                            else
                            {

                                // The web view is built and assigned on the main thread.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    Load(pdfArray);
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            // Reports the error, then tells the user the PDF could not be shown.
                            Crashes.TrackError(ex);
                            AlertHelper.ErrorDisplayAlert("Unable to display PDF at this time.");
                        }
                    }

                    // Runs after the try/catch whether rendering worked, failed or was skipped.
                    Device.BeginInvokeOnMainThread(() => IsLoadingPdf = false);
                });
            }

            base.OnPropertyChanged(propertyName);
        }

        private void Load(byte[] bytes)
        {
            IScreenDetails screenDetails = Mvx.IoCProvider.Resolve<IScreenDetails>();

            // MYBYTES and MYDEVICEWIDTH are filled in below. Each page is drawn at scale 2, and
            // the body zoom makes a canvas fit the device width: a 1224 wide viewport on a 375
            // wide device gives a zoom of about 30.6%. Canvases and hr separators are added as
            // each page promise resolves.
            string html = @"
<html>
<head>
<style>
hr {
  border: none; 
  height: 12px; 
  background: Gray;
}
</style>
<script type=""text/javascript"" src=""pdf.js""></script>
 <script type=""text/javascript"">
    window.onload=function(){
    var pdfData = atob('MYBYTES');
    var pdfjsLib = window['pdfjs-dist/build/pdf'];
    pdfjsLib.GlobalWorkerOptions.workerSrc = 'pdf.worker.js';

    var currPage = 1; 
    var numPages = 0;
    var thePDF = null;

    var loadingTask = pdfjsLib.getDocument({data: pdfData});
    loadingTask.promise.then(function(pdf) {
 

        for (let i = 1; i <= pdf.numPages; i++) {
            pdf.getPage( i ).then(function(page) {

                    var canvas = document.createElement( ""canvas"" );
                    
                    canvas.setAttribute(""style"", ""display: block;margin-left: auto;margin-right: auto;"");

                    var context = canvas.getContext('2d');
                    var viewport = page.getViewport({scale: 2});

                    canvas.width = viewport.width;
                    canvas.height = viewport.height;

                   
                    var widthDevice = MYDEVICEWIDTH;
                    var scale =(widthDevice/viewport.width) * 100;
                    document.body.style.zoom =scale + ""%"";

                    var renderContext = {
                      canvasContext: context,
                      viewport: viewport
                    };
                    //Draw it on the canvas
                    page.render(renderContext);

                    //Add it to the web page
                    document.body.appendChild( canvas );
                    var separate = document.createElement( ""hr"" );
                    document.body.appendChild( separate );
            });
        }
        
    }, function (reason) {
      console.error(reason);
    });
    }
</script>
</head>
<body>
</body>
</html>
";
            // Base64 lets the bytes sit in a JavaScript string and be decoded by atob.
            string Base64 = Convert.ToBase64String(bytes);
            html = html.Replace("MYBYTES", Base64);
            // Invariant culture keeps a dot as the decimal sign, so the number is valid
            // JavaScript.
            html = html.Replace("MYDEVICEWIDTH", screenDetails.GetWidth().ToString(CultureInfo.InvariantCulture));

            // The Android asset base URL lets the relative pdf.js and pdf.worker.js paths resolve.
            webViewCustom.Source = new HtmlWebViewSource
            {
                BaseUrl = "file:///android_asset/",
                Html = html
            };
        }
    }
}
