/*
 * Turns the image bytes of an image query result into a WPF BitmapImage, or returns null when the
 * result or its image is missing or empty.
 */
using System.IO;
using System.Windows.Media.Imaging;

using Telbezo.Data.Cqrs.Documents;

namespace Telbezo.Infrastructure.Images;

public static class GetImageResultExtensions
{
	public static BitmapImage GetBitmap(this GetImageResult result)
	{
		if (result?.Image is null || result.Image.IsEmpty)
			return null;

		using var ms = new MemoryStream(result.Image.ToByteArray());
		BitmapImage bitmap = new();
		bitmap.BeginInit();
		bitmap.StreamSource = ms;
		// OnLoad reads the whole stream during EndInit, so the bitmap stays usable after the using
		// statement disposes the MemoryStream.
		bitmap.CacheOption = BitmapCacheOption.OnLoad;
		bitmap.EndInit();

		return bitmap;
	}
}
