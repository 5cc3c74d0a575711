/*
 * Reads the BNF grammar file named by the first command-line argument and compiles it with
 * InteropCompiler. GenerateParseTable is called only after Compile succeeds. If either step fails,
 * the entries of c.Errors are printed.
 */
using System;
using System.IO;

using Renberel.Compilers.VisualBNF;
using Renberel.Compilers.VisualBNF.Interop;

namespace Renberel.Compilers.VisualBNF
{
	class Program
	{
        static void Main(string[] args)
        {
            Console.WriteLine("Visual BNF command-line version (c)2007 by Sam Carter, Renberel Corp.");

            if (args.Length == 0)
            {
                Console.WriteLine("Specify bnf source filename in command-line");
                return;
            }
            // Only the first argument is used; any others are ignored.
            string bnffile = args[0];
            string bnf = "";

            try
            {
                // Any exception while reading, such as a missing file, prints its message and ends
                // the run before compiling.
                StreamReader sr = new StreamReader(bnffile);
                bnf = sr.ReadToEnd();
                sr.Close();
            } catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return;
            }

            InteropCompiler c = new InteropCompiler();
            if (c.Compile(bnf))
            {
                // Only the bare file name is passed, so "grammars/expr.bnf" becomes "expr.bnf".
                if (c.GenerateParseTable(Path.GetFileName(bnffile)))
                {
                    Console.WriteLine("Build succeeded");
                } else
                {
                    for (int i = 0; i < c.Errors.Count; i++)
                        Console.WriteLine(c.Errors[i].ToString());
                }
            } else {
                for (int i = 0; i < c.Errors.Count; i++)
                    Console.WriteLine(c.Errors[i].ToString());
            }
        }
	}
}
