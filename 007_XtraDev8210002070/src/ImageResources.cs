/*
 * A strongly typed accessor for bitmaps embedded in this assembly. The ResourceManager is created
 * on first use and cached in a static field. Each getter resolves its resource name through
 * StringLookup and passes resourceCulture along. That culture stays null until SetResourceCulture
 * is called, and while it is null the manager uses the current UI culture.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Globalization;

[DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal sealed class ImageResources
{
	private static System.Resources.ResourceManager resourceManager;
	private static System.Globalization.CultureInfo resourceCulture;

	internal ImageResources()
	{
	}

	internal static System.Resources.ResourceManager GetResourceManager()
	{
		if (ReferenceEquals(resourceManager, null))
		{
			resourceManager = new System.Resources.ResourceManager(StringLookup.GetString(214352570), typeof(ImageResources).Assembly);
		}
		return resourceManager;
	}

	internal static System.Globalization.CultureInfo GetResourceCulture()
	{
		return resourceCulture;
	}

	internal static void SetResourceCulture(System.Globalization.CultureInfo value)
	{
		resourceCulture = value;
	}

	internal static Bitmap GetBitmapOne()
	{
		// GetObject returns null for an unknown name, and the cast passes that null through. Any
		// non-null object that is not a Bitmap throws InvalidCastException.
		return (Bitmap)GetResourceManager().GetObject(StringLookup.GetString(214352538), resourceCulture);
	}

	internal static Bitmap GetBitmapTwo()
	{
		return (Bitmap)GetResourceManager().GetObject(StringLookup.GetString(214352532), resourceCulture);
	}

	internal static Bitmap GetBitmapThree()
	{
		return (Bitmap)GetResourceManager().GetObject(StringLookup.GetString(214352506), resourceCulture);
	}

	internal static Bitmap GetBitmapFour()
	{
		return (Bitmap)GetResourceManager().GetObject(StringLookup.GetString(214352489), resourceCulture);
	}

	internal static Bitmap GetBitmapFive()
	{
		return (Bitmap)GetResourceManager().GetObject(StringLookup.GetString(214352485), resourceCulture);
	}
}
