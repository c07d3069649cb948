// Stand-in host: documents and their small drawing databases, read from a plain text drawing
// file with one entity a line: "KIND LAYER x,y[,z] [x,y[,z]] LAYOUT" (POINT takes one point,
// LINE two), or "LAYER name LOCKED" for a locked layer. Blank lines and lines starting with '#'
// are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.Geometry;

namespace HostStandIn
{
    /// <summary>An entity of a stand-in drawing.</summary>
    public sealed class HostEntity
    {
        public long Id;
        public string Kind;
        public string Layer;
        public Point3d[] Points;
        public string Layout;
    }

    /// <summary>The drawing database of a stand-in document.</summary>
    public sealed class HostDatabase : INativeObject
    {
        private static long s_nextId = 0x1000;

        public HostDatabase()
        {
            Pointer = Native.Alloc(this);
        }

        public string ClassName => "AcDbDatabase";

        public IntPtr Pointer { get; private set; }

        public List<HostEntity> Entities { get; } = new List<HostEntity>();

        /// <summary>The layouts in drawing order; Model is always first.</summary>
        public List<string> Layouts { get; } = new List<string> { "Model" };

        public HashSet<string> LockedLayers { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public HostEntity Add(string kind, string layer, Point3d[] points, string layout)
        {
            HostEntity entity = new HostEntity { Id = s_nextId++, Kind = kind, Layer = layer, Points = points, Layout = layout };
            Entities.Add(entity);
            if (!Layouts.Contains(layout))
            {
                Layouts.Add(layout);
            }
            return entity;
        }

        public HostEntity Find(long id) => Entities.Find(e => e.Id == id);

        internal void Release()
        {
            Native.Delete(Pointer);
            Pointer = IntPtr.Zero;
        }
    }

    /// <summary>A document the stand-in host has open.</summary>
    public sealed class HostDocument : INativeObject
    {
        private HostDocument(string fileName, bool named)
        {
            FileName = fileName;
            IsNamed = named;
            Database = new HostDatabase();
            Pointer = Native.Alloc(this);
        }

        public string ClassName => "AcApDocument";

        public IntPtr Pointer { get; private set; }

        public string FileName { get; }

        public bool IsNamed { get; }

        public HostDatabase Database { get; }

        /// <summary>The lock the host holds on the document (a DocumentLockMode value).</summary>
        public int LockMode { get; set; } = 2;

        public bool ReadOnly { get; set; }

        /// <summary>The DBMOD values pushed by PushDbmod, innermost last.</summary>
        public Stack<int> DbmodStack { get; } = new Stack<int>();

        public int Dbmod { get; set; }

        public string CurrentLayout { get; set; } = "Model";

        /// <summary>The ids of the implied (pick-first) selection.</summary>
        public List<long> ImpliedSelection { get; set; } = new List<long>();

        /// <summary>The lisp functions defined in this document's lisp.</summary>
        internal Dictionary<string, rennolix.CommandHandler> LispFunctions { get; } = new Dictionary<string, rennolix.CommandHandler>(StringComparer.OrdinalIgnoreCase);

        internal static HostDocument New(int number)
        {
            return new HostDocument("Drawing" + number + ".dwg", false);
        }

        internal static HostDocument Load(string path)
        {
            HostDocument document = new HostDocument(Path.GetFullPath(path), true);
            int lineNumber = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                lineNumber++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                string kind = parts[0].ToUpperInvariant();
                if (kind == "LAYER" && parts.Length == 3 && parts[2].ToUpperInvariant() == "LOCKED")
                {
                    document.Database.LockedLayers.Add(parts[1]);
                    continue;
                }
                int count = kind == "POINT" ? 1 : kind == "LINE" ? 2 : -1;
                if (count < 0 || parts.Length != count + 3)
                {
                    throw new FormatException(path + "(" + lineNumber + "): expected POINT or LINE, a layer, its points and a layout");
                }
                Point3d[] points = new Point3d[count];
                for (int i = 0; i < count; i++)
                {
                    points[i] = ParsePoint(parts[2 + i]) ?? throw new FormatException(path + "(" + lineNumber + "): bad point " + parts[2 + i]);
                }
                document.Database.Add(kind, parts[1], points, parts[parts.Length - 1]);
            }
            return document;
        }

        /// <summary>"x,y" or "x,y,z"; null for anything else.</summary>
        public static Point3d? ParsePoint(string text)
        {
            string[] coordinates = text.Split(',');
            if (coordinates.Length < 2 || coordinates.Length > 3)
            {
                return null;
            }
            double[] values = new double[3];
            for (int i = 0; i < coordinates.Length; i++)
            {
                if (!Host.TryParseNumber(coordinates[i].Trim(), out values[i]))
                {
                    return null;
                }
            }
            return new Point3d(values[0], values[1], values[2]);
        }

        internal void Release()
        {
            Database.Release();
            Native.Delete(Pointer);
            Pointer = IntPtr.Zero;
        }
    }
}
