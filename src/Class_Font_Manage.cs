/*
 * Owns a native font list and, on disposal, releases its names and then the list block itself; a
 * null list is skipped.
 */
using System;

namespace FUINNEOG32
{
	internal class fuinneog_class_font_t : IDisposable
	{
		public unsafe font_io_list_t* list;

		private unsafe void free_list()
		{
			font_io_list_t* ptr = this.list;
			if (ptr != null)
			{
				Module1.free_font_names(ptr);
				Module1.delete(ptr, (uint)sizeof(font_io_list_t));
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.free_list();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
