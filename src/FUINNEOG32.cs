/*
 * Draws lists of typed plot items into 256x256 bitmaps, and the two classes differ in whether view
 * fields change what gets drawn. A caller hands chg_view a raw pointer to an item array and its
 * count. The class keeps both, clears the bitmap to white and walks the items in order, calling a
 * drawing helper based on each item's type byte, so later items paint over earlier ones. Image
 * items lock the bitmap as 24-bit RGB and pass the raw buffer to Module1 routines, while points
 * and lines use SetPixel or GDI+ with y flipped so that 0 is the bottom row. copy_pic puts the
 * bitmap on the clipboard and Dispose frees it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// Only the pointer to the item array is kept, so the array must stay valid and hold at least elem
/// items for as long as draw_pic may run.
/// </summary>
internal class fuinneog_class_view1v_t : IDisposable
  {
    
    public Bitmap bmp_1d;
    public unsafe fuinneog_view1s_t* view;
    public uint elem;

    
    /// <summary>
    /// A new Bitmap uses the default 32-bit ARGB format; the 24-bit LockBits calls below convert to
    /// and from it.
    /// </summary>
    public unsafe fuinneog_class_view1v_t()
    {
      this.view = (fuinneog_view1s_t*) null;
      this.elem = 0U;
      this.bmp_1d = new Bitmap(256, 256);
    }

    
    private void release_bitmap()
    {
      Bitmap bmp = this.bmp_1d;
      if (bmp == null)
        return;
      bmp.Dispose();
    }

    
    /// <summary>
    /// A zero count is ignored, which keeps the previous view and picture; otherwise the new array
    /// replaces the old one and is drawn at once.
    /// </summary>
    public unsafe void chg_view(fuinneog_view1s_t* p, uint elem)
    {
      if (elem == 0)
        return;
      this.view = p;
      this.elem = elem;
      this.draw_pic();
    }

    
    public unsafe void draw_pic()
    {
      // With no items the bitmap is not cleared either, so it keeps whatever was last drawn.
      if (this.elem == 0)
        return;
      Graphics graphics = Graphics.FromImage(this.bmp_1d);
      SolidBrush solidBrush = new SolidBrush(Color.White);
      graphics.FillRectangle(solidBrush, 0, 0, 256, 256);
      if (solidBrush != null)
        solidBrush.Dispose();
      if (graphics != null)
        graphics.Dispose();
      // Items are drawn in array order over the white background. Type codes other than 2, 3, 5
      // and 6 are skipped.
      fuinneog_view1s_t* item = this.view;
      uint index = 0;
      if (0U >= this.elem)
        return;
      do
      {
        switch (item->type)
        {
          case (byte) 2:
            this.draw_pic_image_val((plane_rgb_t*) item->data);
            break;
          case (byte) 3:
            this.draw_pic_alldata((line_dat_t*) item->data, (uint) item->col);
            break;
          case (byte) 5:
            this.draw_pic_scatter((point2_t*) item->data, (uint) item->elem, (uint) item->col);
            break;
          case (byte) 6:
            this.draw_pic_line((point2_t*) item->data, (uint) item->elem, (uint) item->col);
            break;
        }
        ++item;
        ++index;
      }
      while (index < this.elem);
    }

    
    /// <summary>
    /// Passing true asks the clipboard to keep the bitmap after the program exits.
    /// </summary>
    public void copy_pic()
    {
      DataObject data = new DataObject(DataFormats.Bitmap, this.bmp_1d);
      Clipboard.SetDataObject(data, true);
    }

    
    private unsafe void draw_pic_image_val(plane_rgb_t* v)
    {
      Rectangle rect = new Rectangle(0, 0, 256, 256);
      // At 24bpp a row is 256*3 = 768 bytes, already a multiple of 4, so Module1 gets 256 unpadded
      // rows; its changes are written back by UnlockBits.
      BitmapData bitmapdata = this.bmp_1d.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
      Module1.draw_pic_image_3((byte*) bitmapdata.Scan0.ToPointer(), v);
      this.bmp_1d.UnlockBits(bitmapdata);
    }

    
    private unsafe void draw_pic_alldata(line_dat_t* s, uint col)
    {
      Rectangle rect = new Rectangle(0, 0, 256, 256);
      BitmapData bitmapdata = this.bmp_1d.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
      Module1.draw_pic_alldata_1_1((pixel_rgb_t*) bitmapdata.Scan0.ToPointer(), s, col);
      this.bmp_1d.UnlockBits(bitmapdata);
    }

    
    private unsafe void draw_pic_scatter(point2_t* d, uint elem, uint col)
    {
      // Each point sets one pixel with y flipped: y 0 lands on row 255 and y 255 on row 0. Both
      // coordinates must lie in 0..255, because SetPixel throws outside the bitmap.
      Color color = Color.FromArgb((int) col);
      if (0U >= elem)
        return;
      uint remaining = elem;
      do
      {
        this.bmp_1d.SetPixel(d->x, 255 - d->y, color);
        ++d;
        --remaining;
      }
      while (remaining > 0U);
    }

    
    private unsafe void draw_pic_line(point2_t* d, uint elem, uint col)
    {
      // Joins consecutive points with straight segments. The first point only seeds the previous
      // position, so n points give n-1 segments and one point draws nothing. GDI+ clips any part
      // that falls outside the bitmap.
      Graphics graphics = Graphics.FromImage(this.bmp_1d);
      Pen pen = new Pen(Color.FromArgb((int) col));
      uint index = 0;
      short prevY = 0;
      short prevX = 0;
      if (0U < elem)
      {
        do
        {
          short x = d->x;
          short y = (short) (255 - d->y);
          if (index != 0U)
            graphics.DrawLine(pen, prevX, prevY, x, y);
          prevX = x;
          prevY = y;
          ++d;
          ++index;
        }
        while (index < elem);
      }
      if (pen != null)
        pen.Dispose();
      if (graphics == null)
        return;
      graphics.Dispose();
    }

    
    /// <summary>
    /// Only the bitmap is released, and only on the Dispose() path; with false nothing happens.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        this.release_bitmap();
    }

    
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

/// <summary>
/// Uses the same item-array scheme, but view_dim, view_xy and ofs decide how each item is
/// projected. A helper whose mode does not match these fields draws nothing for its item, so a
/// change to them shows only after draw_pic runs again.
/// </summary>
internal class fuinneog_class_view2v_t : IDisposable
  {
    
    public Bitmap bmp_2d;
    public unsafe fuinneog_view2s_t* view;
    public uint elem;
    /// <summary>
    /// Callers set these directly and they are read on every draw. The helpers act on view_dim and
    /// view_xy only when they are 0 or 1.
    /// </summary>
    public int view_dim;
    public int view_xy;
    public int ofs;

    
    public unsafe fuinneog_class_view2v_t()
    {
      this.view = (fuinneog_view2s_t*) null;
      this.elem = 0U;
      this.ofs = 0;
      this.view_xy = 0;
      this.view_dim = 0;
      this.bmp_2d = new Bitmap(256, 256);
    }

    
    private void release_bitmap()
    {
      Bitmap bmp = this.bmp_2d;
      if (bmp == null)
        return;
      bmp.Dispose();
    }

    
    public unsafe void chg_view(fuinneog_view2s_t* p, uint elem)
    {
      if (elem == 0)
        return;
      this.view = p;
      this.elem = elem;
      this.draw_pic();
    }

    
    public unsafe void draw_pic()
    {
      if (this.elem == 0)
        return;
      Graphics graphics = Graphics.FromImage(this.bmp_2d);
      SolidBrush solidBrush = new SolidBrush(Color.White);
      graphics.FillRectangle(solidBrush, 0, 0, 256, 256);
      if (solidBrush != null)
        solidBrush.Dispose();
      if (graphics != null)
        graphics.Dispose();
      fuinneog_view2s_t* item = this.view;
      uint index = 0;
      if (0U >= this.elem)
        return;
      do
      {
        byte kind = item->type;
        // Types 6, 7 and 9 share one helper, which receives the type byte so that it draws only
        // the line set matching the current view.
        switch (kind)
        {
          case 1:
            this.draw_pic_image((plane_rgb_t*) item->data);
            break;
          case 2:
            this.draw_pic_image_val((plane_rgb_t*) item->data);
            break;
          case 3:
            this.draw_pic_alldata_1((plane_dat_t*) item->data, (uint) item->col);
            break;
          case 4:
            this.draw_pic_alldata_2((plane_dat_t*) item->data, (uint) item->col);
            break;
          case 5:
            this.draw_pic_scatter((point3_t*) item->data, (uint) item->elem, (uint) item->col);
            break;
          case 6:
          case 7:
          case 9:
            this.draw_pic_line((point2_t*) item->data, (uint) item->elem, (uint) item->col, kind);
            break;
        }
        ++item;
        ++index;
      }
      while (index < this.elem);
    }

    
    public void copy_pic()
    {
      DataObject data = new DataObject(DataFormats.Bitmap, this.bmp_2d);
      Clipboard.SetDataObject(data, true);
    }

    
    /// <summary>
    /// view_dim 1 hands the whole plane to Module1. In view_dim 0, view_xy 0 advances the plane
    /// pointer by ofs rows of line_rgb_t so that only that row is passed, and view_xy 1 passes the
    /// full plane plus ofs. Any other field value leaves the bitmap unchanged apart from the lock
    /// round trip.
    /// </summary>
    private unsafe void draw_pic_image(plane_rgb_t* c)
    {
      Rectangle rect = new Rectangle(0, 0, 256, 256);
      BitmapData bitmapdata = this.bmp_2d.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
      byte* ptr = (byte*) bitmapdata.Scan0.ToPointer();
      int viewDim = this.view_dim;
      if (viewDim != 0)
      {
        if (viewDim == 1)
          Module1.draw_pic_image_3(ptr, c);
      }
      else
      {
        int viewXy = this.view_xy;
        if (viewXy != 0)
        {
          if (viewXy == 1)
            Module1.draw_pic_image_2(ptr, c, (uint) this.ofs);
        }
        else
          Module1.draw_pic_image_1(ptr, (line_rgb_t*) c + this.ofs);
      }
      this.bmp_2d.UnlockBits(bitmapdata);
    }

    
    private unsafe void draw_pic_image_val(plane_rgb_t* c)
    {
      // Drawn only in view_dim 0; the slice chosen by view_xy and ofs goes to Module1 the same way
      // as in draw_pic_image.
      if (this.view_dim != 0)
        return;
      Rectangle rect = new Rectangle(0, 0, 256, 256);
      BitmapData bitmapdata = this.bmp_2d.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
      byte* ptr = (byte*) bitmapdata.Scan0.ToPointer();
      int viewXy = this.view_xy;
      if (viewXy != 0)
      {
        if (viewXy == 1)
          Module1.draw_pic_image_val_2(ptr, c, (uint) this.ofs);
      }
      else
        Module1.draw_pic_image_val_1(ptr, c, (uint) this.ofs);
      this.bmp_2d.UnlockBits(bitmapdata);
    }

    
    private unsafe void draw_pic_alldata_1(plane_dat_t* s, uint col)
    {
      // Drawn only in view_dim 0. view_xy 0 offsets the data by ofs rows of line_dat_t, and
      // view_xy 1 passes the plane and ofs to Module1.
      if (this.view_dim != 0)
        return;
      Rectangle rect = new Rectangle(0, 0, 256, 256);
      BitmapData bitmapdata = this.bmp_2d.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
      pixel_rgb_t* scan0 = (pixel_rgb_t*) bitmapdata.Scan0.ToPointer();
      int viewXy = this.view_xy;
      if (viewXy != 0)
      {
        if (viewXy == 1)
          Module1.draw_pic_alldata_1_2(scan0, s, (uint) this.ofs, col);
      }
      else
        Module1.draw_pic_alldata_1_1(scan0, (line_dat_t*) s + this.ofs, col);
      this.bmp_2d.UnlockBits(bitmapdata);
    }

    
    private unsafe void draw_pic_alldata_2(plane_dat_t* s, uint col)
    {
      // Drawn only in view_dim 1. The data is read as 256 rows of 256 bytes, and each byte tints
      // its pixel between white and the colour in col.
      if (this.view_dim != 1)
        return;
      Rectangle rect = new Rectangle(0, 0, 256, 256);
      BitmapData bitmapdata = this.bmp_2d.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
      byte* ptr = (byte*) bitmapdata.Scan0.ToPointer();
      // The low byte of col goes to the first byte of each pixel, which is blue in 24bpp memory
      // order. This matches how Color.FromArgb reads col for points and lines.
      ushort first = (ushort) ((uint) col & (uint) byte.MaxValue);
      ushort second = (ushort) (col >> 8 & (uint) byte.MaxValue);
      ushort third = (ushort) (col >> 16 & (uint) byte.MaxValue);
      // Each delta is zero or negative, from -255 for a zero channel to 0 for a full one.
      int firstDelta = (int) first - (int) byte.MaxValue;
      int secondDelta = (int) second - (int) byte.MaxValue;
      int thirdDelta = (int) third - (int) byte.MaxValue;
      // Reading starts at the last source row and steps back 256 bytes per output row, so source
      // row 255 becomes the top of the bitmap, the same bottom-up orientation as the flipped y of
      // points.
      byte* row = (byte*) s + 255 * 256;
      uint rows = 256U;
      do
      {
        byte* cell = row;
        uint columns = 256U;
        do
        {
          ushort value = *cell;
          // out = (value*(c-255) + 65025)/255 fades from 255 at value 0 to c at value 255. For c 0
          // and value 128: (-32640 + 65025)/255 = 127. The sum stays in 0..65025, so the checked
          // casts cannot overflow.
          ushort firstOut = checked ((ushort) (unchecked (checked ((int) value * firstDelta) + 65025) / (int) byte.MaxValue));
          ushort secondOut = checked ((ushort) (unchecked (checked ((int) value * secondDelta) + 65025) / (int) byte.MaxValue));
          ushort thirdOut = checked ((ushort) (unchecked (checked ((int) value * thirdDelta) + 65025) / (int) byte.MaxValue));
          ptr[0] = (byte) firstOut;
          ptr[1] = (byte) secondOut;
          ptr[2] = (byte) thirdOut;
          // The output pointer is not reset per row. 256 pixels of 3 bytes fill the 768-byte
          // stride exactly, so consecutive rows are contiguous.
          ptr += 3;
          ++cell;
          --columns;
        }
        while (columns > 0U);
        row -= 256;
        --rows;
      }
      while (rows > 0U);
      this.bmp_2d.UnlockBits(bitmapdata);
    }

    
    private unsafe void draw_pic_scatter(point3_t* d, uint elem, uint col)
    {
      // In view_dim 1, points plot x against flipped y. In view_dim 0, only points on slice ofs
      // are kept (y == ofs for view_xy 0, x == ofs for view_xy 1), and they are plotted against
      // their value, flipped. For example, with view_xy 0 and ofs 10, the point (3,10,200) sets
      // pixel (3,55).
      int viewDim = this.view_dim;
      if (viewDim != 0)
      {
        if (viewDim == 1)
        {
          Color color = Color.FromArgb((int) col);
          if (0U >= elem)
            return;
          uint remaining = elem;
          do
          {
            this.bmp_2d.SetPixel(d->x, 255 - d->y, color);
            ++d;
            --remaining;
          }
          while (remaining > 0U);
        }
      }
      else
      {
        int viewXy = this.view_xy;
        if (viewXy != 0)
        {
          if (viewXy == 1)
          {
            Color color = Color.FromArgb((int) col);
            if (0U >= elem)
              return;
            uint remaining = elem;
            do
            {
              if (d->x == this.ofs)
                this.bmp_2d.SetPixel(d->y, 255 - d->value, color);
              ++d;
              --remaining;
            }
            while (remaining > 0U);
          }
        }
        else
        {
          Color color = Color.FromArgb((int) col);
          if (0U >= elem)
            return;
          uint remaining = elem;
          do
          {
            if (d->y == this.ofs)
              this.bmp_2d.SetPixel(d->x, 255 - d->value, color);
            ++d;
            --remaining;
          }
          while (remaining > 0U);
        }
      }
    }

    
    /// <summary>
    /// opt must match the view. 6 draws only in view_dim 0 with view_xy 0, 7 only in view_dim 0
    /// with view_xy 1, and 9 only in view_dim 1. On a mismatch the pen and graphics are still
    /// created and disposed, but nothing is drawn. Matching points are joined as in the other
    /// class's draw_pic_line.
    /// </summary>
    private unsafe void draw_pic_line(point2_t* d, uint elem, uint col, byte opt)
    {
      Graphics graphics = Graphics.FromImage(this.bmp_2d);
      Pen pen = new Pen(Color.FromArgb((int) col));
      int viewDim = this.view_dim;
      short prevY = 0;
      short prevX = 0;
      if (viewDim != 0)
      {
        if (viewDim == 1 && (int) opt == 9)
        {
          uint index = 0;
          if (0U < elem)
          {
            do
            {
              short x = d->x;
              short y = (short) (255 - d->y);
              if (index != 0U)
                graphics.DrawLine(pen, prevX, prevY, x, y);
              prevX = x;
              prevY = y;
              ++d;
              ++index;
            }
            while (index < elem);
          }
        }
      }
      else
      {
        int viewXy = this.view_xy;
        if (viewXy != 0)
        {
          if (viewXy == 1 && (int) opt == 7)
          {
            uint index = 0;
            if (0U < elem)
            {
              do
              {
                short x = d->x;
                short y = (short) (255 - d->y);
                if (index != 0U)
                  graphics.DrawLine(pen, prevX, prevY, x, y);
                prevX = x;
                prevY = y;
                ++d;
                ++index;
              }
              while (index < elem);
            }
          }
        }
        else if ((int) opt == 6)
        {
          uint index = 0;
          if (0U < elem)
          {
            do
            {
              short x = d->x;
              short y = (short) (255 - d->y);
              if (index != 0U)
                graphics.DrawLine(pen, prevX, prevY, x, y);
              prevX = x;
              prevY = y;
              ++d;
              ++index;
            }
            while (index < elem);
          }
        }
      }
      if (pen != null)
        pen.Dispose();
      if (graphics == null)
        return;
      graphics.Dispose();
    }

    
    /// <summary>
    /// As in the other class, only the bitmap is freed, and only when disposing is true.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        this.release_bitmap();
    }

    
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
