namespace WindowsInstaller
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Every call on these interfaces goes through IDispatch by DispId. Each DispId must match the
	/// Windows Installer automation member, or the call reaches the wrong method.
	/// </summary>
	[Guid("000C109D-0000-0000-C000-000000000046"), TypeIdentifier, ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Database
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)][return: MarshalAs(UnmanagedType.Interface)]
		View OpenView([MarshalAs(UnmanagedType.BStr), In] string Sql);
	}

	[Guid("000C1090-0000-0000-C000-000000000046"), TypeIdentifier, ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Installer
	{
		/// <summary>
		/// OpenMode is passed as a VARIANT, so a boxed int such as 0 is accepted.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)][return: MarshalAs(UnmanagedType.Interface)]
		Database OpenDatabase([MarshalAs(UnmanagedType.BStr), In] string DatabasePath, [MarshalAs(UnmanagedType.Struct), In] object OpenMode);
	}

	[Guid("000C1093-0000-0000-C000-000000000046"), TypeIdentifier, ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Record
	{
		/// <summary>
		/// StringData reads or writes one field of the record as a string, by field number.
		/// </summary>
		[IndexerName("StringData"), DispId(1)]
		string this[[In] int Field]
		{
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(0)]
		int FieldCount
		{
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0)]
			get;
		}
	}

	[Guid("000C109C-0000-0000-C000-000000000046"), TypeIdentifier, ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface View
	{
		/// <summary>
		/// Params stays null for queries that have no parameter markers.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
		void Execute([MarshalAs(UnmanagedType.Interface), In] Record Params = null);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)][return: MarshalAs(UnmanagedType.Interface)]
		Record Fetch();
	}
}
