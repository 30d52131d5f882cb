using System;

namespace Api.Common.Sdk.Helpers
{
	/// <summary>
	/// Base for classes that hold resources: Dispose calls Free once; subclasses override Free and call base.Free().
	/// </summary>
	public abstract class DisposableBase : IDisposable
	{
		private bool _Freed;

		public virtual void Free()
		{
		}

		public void Dispose()
		{
			if (_Freed)
				return;

			_Freed = true;
			Free();
			GC.SuppressFinalize(this);
		}
	}
}
