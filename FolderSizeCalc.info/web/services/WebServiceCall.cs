using System;
using System.Threading;

namespace FolderSizeCalc.info.web.services
{
	/// <summary>
	/// Makes a web service call with no synchronization context. Under Mono a call made on a window's
	/// thread can otherwise wait, until the timeout, for work it posted back to that blocked thread.
	/// </summary>
	internal static class WebServiceCall
	{
		public static T Run<T>(Func<T> call)
		{
			SynchronizationContext context = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(null);
			try
			{
				return call();
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(context);
			}
		}
	}
}
