using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace DrataTix
{
    /// <summary>
    /// Reads the EXIF tags of a photo. A missing file or tag gives an empty string (or 0).
    /// Rangefinder (ikeGPS) photos carry the range in SubjectDistance (metres) and their note
    /// (comma separated, pitch and roll at fields 2 and 3) in ImageDescription or UserComment.
    /// </summary>
    public class ExifReader
    {
        private PropertyItem[] cItems = new PropertyItem[0];

        public ExifReader(string pPath)
        {
            try
            {
                // Read from the file: under Mono (libgdiplus) an image read from a stream has no property items.
                using (Image image = Image.FromFile(pPath))
                {
                    cItems = image.PropertyItems;
                }
            }
            catch
            {
            }
        }
        private PropertyItem GetItem(int pId)
        {
            foreach (PropertyItem p in cItems)
            {
                if (p.Id == pId) return p;
            }
            return null;
        }
        private string GetString(int pId)
        {
            PropertyItem p = GetItem(pId);
            if (p == null || p.Value == null) return string.Empty;
            return Encoding.ASCII.GetString(p.Value).TrimEnd('\0', ' ');
        }
        public string GetMake() { return GetString(0x010F); }
        public string GetModel() { return GetString(0x0110); }
        public string GetDateTimeOriginal() { return GetString(0x9003); }
        public string GetOrientation()
        {
            PropertyItem p = GetItem(0x0112);
            if (p == null || p.Value == null || p.Value.Length < 2) return string.Empty;
            return BitConverter.ToUInt16(p.Value, 0).ToString();
        }
        public double GetIkeDist()
        {
            PropertyItem p = GetItem(0x9206);
            if (p == null || p.Value == null || p.Value.Length < 8) return 0;
            uint den = BitConverter.ToUInt32(p.Value, 4);
            return den == 0 ? 0 : BitConverter.ToUInt32(p.Value, 0) / (double)den * 39.3701;
        }
        public string GetIkeNote()
        {
            string note = GetString(0x010E);
            if (note == string.Empty)
            {
                // UserComment starts with an 8-byte character code.
                note = GetString(0x9286);
                if (note.Length >= 8) note = note.Substring(8).Trim('\0', ' ');
            }
            return note;
        }
    }
}
