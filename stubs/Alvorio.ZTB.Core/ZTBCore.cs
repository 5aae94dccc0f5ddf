// Stand-in for the maker's bid-tool core library (Alvorio.ZTB.Core), which can't be had.
// ImportCommon makes new project files from the schema shipped with the tool (Schema/*.sql in the
// app folder); QingDanInfo and the export bases are the types the bill engine (QDPDFWriterDlg) derives from.
using System;
using System.Data.SQLite;
using System.IO;

namespace Alvorio.ZTB.Core
{
    public class ImportCommon
    {
        /// <summary>A new, empty project file at path, made from Schema/Project.sql.</summary>
        public static void CopyDB(string path)
        {
            CreateFromSchema(path, "Project.sql");
        }

        /// <summary>A new, empty supplementary project file at path.</summary>
        public static void CopyDB2(string path)
        {
            CreateFromSchema(path, "Project.sql");
        }

        /// <summary>A start mark for long imports.</summary>
        public static long GetStartTick()
        {
            return DateTime.Now.Ticks;
        }

        static void CreateFromSchema(string path, string schemaFile)
        {
            string file = Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", schemaFile));
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            using (var conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(schema, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>Facts about a bill file and the area the engine serves.</summary>
    public abstract class QingDanInfo
    {
        public abstract bool SupportDXGC(string projectType);

        public abstract string GetCurrentAreaCode();

        public abstract string GetQDProjectType(byte[] bts);
    }

    /// <summary>Exports a tender section as a bill file.</summary>
    public abstract class ZBExportBase
    {
        public abstract byte[] ExortEco(string connStr, string biaoDuanGuid, string projectType, string biaoDuanType);
    }

    /// <summary>Exports a bid section (one bidder unit) as a bill file.</summary>
    public abstract class TBExportBase
    {
        public abstract byte[] ExortEco(string connStr, string biaoDuanGuid, string danWeiGuid, string projectType, string biaoDuanType);
    }
}
