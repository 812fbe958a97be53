using Xamarin.Forms;

[assembly: ExportFont("fa-solid-900.ttf", Alias = "FA_Solid")]
[assembly: ExportFont("fa-regular-400.ttf", Alias = "FA_Regular")]
