/*
 * Subclasses the XNA content manager so that, on an explicit dispose, every loaded asset is walked
 * before the base class's disposal runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Content;

namespace RPG
{
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
	public sealed class MyContentManager : ContentManager
	{
		public MyContentManager(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected sealed override void Dispose(Boolean disposing)
        {
            // The asset loop only runs when disposing is true, meaning a direct Dispose call
            // rather than finalization.
            if (disposing)
            {
                var assets2 = LoadedAssets.Values;
                foreach (var asset in assets2)
                {
                    // Each disposable asset is handed to IgnoreDisposableAsset, which does
                    // nothing, so the base class's own disposal handling decides what gets
                    // released.
                    var disposable = asset as IDisposable;
                    if (disposable != null)
                        IgnoreDisposableAsset(disposable);
                }
            }
            // This call is reached in both branches, so base cleanup happens whether or not the
            // loop ran.
            base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void IgnoreDisposableAsset(IDisposable asset)
		{
		}
	}
}
