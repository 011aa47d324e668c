using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Native memory that a test fills as the host does, freed when the test ends.
unsafe class Native : IDisposable
{
	/// <summary>
	/// These are ARGB; C1 is R = 1, G = 2, B = 3.
	/// </summary>
	public const int C1 = unchecked((int)0xFF010203), BLUE = unchecked((int)0xFF0000FF), RED = unchecked((int)0xFFFF0000), GREEN = unchecked((int)0xFF00FF00);

	private List<IntPtr> blocks = new List<IntPtr>();

	public byte* alloc(long size)
	{
		IntPtr p = Marshal.AllocHGlobal((IntPtr)size);
		blocks.Add(p);
		// Zeroes eight bytes at a time, so size must be a multiple of 8 or the last write runs
		// past the block.
		for (long* q = (long*)p; q < (long*)((byte*)p + size); q++) *q = 0;
		return (byte*)p;
	}

	public byte* bytes(params byte[] b)
	{
		// + binds before &, so 3 bytes take 8 and 9 take 16. The tail stays zero.
		byte* p = alloc(b.Length + 7 & ~7);
		Marshal.Copy(b, 0, (IntPtr)p, b.Length);
		return p;
	}

	public T* items<T>(params T[] list) where T : unmanaged
	{
		T* p = (T*)alloc(list.Length * sizeof(T) + 7 & ~7);
		for (int i = 0; i < list.Length; i++) p[i] = list[i];
		return p;
	}

	// an image (plane or volume) with the pixel at index i (B, G, R) set to colour c
	public static void put(byte* image, int i, int c)
	{
		image[i * 3] = (byte)c;
		image[i * 3 + 1] = (byte)(c >> 8);
		image[i * 3 + 2] = (byte)(c >> 16);
	}

	public void Dispose()
	{
		// Every pointer handed out dies here, so its readers sit in inner using blocks that are
		// disposed first.
		foreach (IntPtr p in blocks) Marshal.FreeHGlobal(p);
	}
}
