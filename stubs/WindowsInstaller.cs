// Stand-in for the Windows Installer automation server, which Linux lacks: the Installer,
// Database, View and Record interfaces of WindowsInstaller.cs, handing the work to Debian's
// libmsi (package libmsi0).
namespace WindowsInstaller
{
	using System;
	using System.Runtime.InteropServices;

	public class LibmsiInstaller : Installer
	{
		public Database OpenDatabase(string DatabasePath, object OpenMode)
		{
			// Only mode 0, msiOpenDatabaseModeReadOnly, is stood in for.
			if ((int)OpenMode != 0)
			{
				throw new NotSupportedException("OpenMode " + OpenMode);
			}
			IntPtr error;
			IntPtr database = Libmsi.libmsi_database_new(DatabasePath, Libmsi.FlagsReadOnly, null, out error);
			Libmsi.Check(database != IntPtr.Zero, error, "open failed for " + DatabasePath);
			return new LibmsiDatabase(database);
		}
	}

	public class LibmsiDatabase : Database
	{
		private readonly IntPtr handle;

		internal LibmsiDatabase(IntPtr handle)
		{
			this.handle = handle;
		}

		public View OpenView(string Sql)
		{
			IntPtr error;
			IntPtr query = Libmsi.libmsi_query_new(this.handle, Sql, out error);
			Libmsi.Check(query != IntPtr.Zero, error, "query failed: " + Sql);
			return new LibmsiView(query);
		}
	}

	public class LibmsiView : View
	{
		private readonly IntPtr handle;

		internal LibmsiView(IntPtr handle)
		{
			this.handle = handle;
		}

		public void Execute(Record Params = null)
		{
			IntPtr error;
			bool executed = Libmsi.libmsi_query_execute(this.handle, Params == null ? IntPtr.Zero : ((LibmsiRecord)Params).Handle, out error);
			Libmsi.Check(executed, error, "execute failed");
		}

		public Record Fetch()
		{
			IntPtr error;
			IntPtr record = Libmsi.libmsi_query_fetch(this.handle, out error);
			return record == IntPtr.Zero ? null : new LibmsiRecord(record);
		}
	}

	public class LibmsiRecord : Record
	{
		internal readonly IntPtr Handle;

		internal LibmsiRecord(IntPtr handle)
		{
			this.Handle = handle;
		}

		public string this[int Field]
		{
			get
			{
				// Field 0 and fields past the count read as "", as Windows Installer gives them.
				if (Field < 1 || Field > this.FieldCount)
				{
					return "";
				}
				IntPtr text = Libmsi.libmsi_record_get_string(this.Handle, (uint)Field);
				string value = Marshal.PtrToStringUTF8(text) ?? "";
				Libmsi.g_free(text);
				return value;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public int FieldCount
		{
			get
			{
				return (int)Libmsi.libmsi_record_get_field_count(this.Handle);
			}
		}
	}

	internal static class Libmsi
	{
		private const string Library = "libmsi.so.0";

		internal const uint FlagsReadOnly = 1;

		[DllImport(Library)]
		internal static extern IntPtr libmsi_database_new(string path, uint flags, string persist, out IntPtr error);

		[DllImport(Library)]
		internal static extern IntPtr libmsi_query_new(IntPtr database, string query, out IntPtr error);

		[DllImport(Library)]
		internal static extern bool libmsi_query_execute(IntPtr query, IntPtr record, out IntPtr error);

		[DllImport(Library)]
		internal static extern IntPtr libmsi_query_fetch(IntPtr query, out IntPtr error);

		[DllImport(Library)]
		internal static extern uint libmsi_record_get_field_count(IntPtr record);

		[DllImport(Library)]
		internal static extern IntPtr libmsi_record_get_string(IntPtr record, uint field);

		[DllImport("libglib-2.0.so.0")]
		internal static extern void g_free(IntPtr memory);

		/// <summary>
		/// Throws when a call failed: with the message of its GError (domain, code, then message)
		/// where libmsi set one, else with the given text.
		/// </summary>
		internal static void Check(bool succeeded, IntPtr error, string failure)
		{
			if (!succeeded || error != IntPtr.Zero)
			{
				throw new COMException(error == IntPtr.Zero ? failure : Marshal.PtrToStringUTF8(Marshal.ReadIntPtr(error, 8)));
			}
		}
	}
}
