/*
 * Turns command-line arguments of the form /name:value into values of the static fields below,
 * matching each argument name case-insensitively against a field name through reflection. Main
 * calls ParseArguments once and then reads the fields directly. A field that no argument sets
 * keeps its default of null, false or -1.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace SharpFTP
{
    class Options
    {
        internal static bool Help;

        internal static string Server;

        internal static string Username;

        internal static string Password;

        internal static string Action;

        internal static string Remote;

        internal static string Local;

        /// <summary>
        /// -1 marks that no port was given; Main then keeps its own default of 21.
        /// </summary>
        internal static int Port = -1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ParseArguments(string[] args)
        {
            // Internal static fields count as non-public to reflection, so every option field
            // above is matched, and a new field becomes a new option.
            FieldInfo[] fields = typeof(Options).GetFields(BindingFlags.Static | BindingFlags.NonPublic);
            HashSet<string> seen = new HashSet<string>();
            for (int argIndex = 0; argIndex < args.Length; argIndex++)
            {
                // The count of 2 splits only at the first colon, so "/remote:a:b" gives the value
                // "a:b"; an argument with no colon yields a single part.
                string[] parts = args[argIndex].Split(new char[] { ':' }, 2);
                parts[0] = parts[0].Trim(new char[] { '/' }).ToLower();
                bool unknown = true;
                for (int i = 0; i < fields.Length; i++)
                {
                    FieldInfo field = fields[i];
                    if (parts[0] != field.Name.ToLower())
                    {
                        continue;
                    }
                    if (!seen.Add(parts[0]))
                    {
                        Console.WriteLine("[X] Redundancy found: the " + parts[0] + " parameter has already been specified.");
                        return false;
                    }
                    // The field type is found by trial: a string value fits string fields; a
                    // missing value throws IndexOutOfRangeException and is tried as the flag true;
                    // a type mismatch throws ArgumentException and is retried as an integer, so
                    // "/port:2121" ends with Port set to 2121.
                    try
                    {
                        field.SetValue(null, parts[1]);
                    }
                    catch (IndexOutOfRangeException)
                    {
                        try
                        {
                            field.SetValue(null, true);
                        }
                        catch (ArgumentException)
                        {
                            Console.WriteLine("[X] A value is expected for the parameter : " + parts[0] + ".");
                            return false;
                        }
                    }
                    catch (ArgumentException)
                    {
                        try
                        {
                            field.SetValue(null, int.Parse(parts[1]));
                        }
                        catch (FormatException)
                        {
                            Console.WriteLine("[X] An integer argument is expected for the parameter : " + parts[0] + ".");
                            return false;
                        }
                    }
                    unknown = false;
                    break;
                }
                if (unknown)
                {
                    Console.WriteLine("[X] Unknown parameter found: " + parts[0] + ".");
                    return false;
                }
            }
            return true;
        }
    }
}
