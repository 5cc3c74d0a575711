/*
 * Parses grammar lines of the form "<name> ::= alt | alt" into alternatives, then computes FIRST
 * and FOLLOW sets by repeated passes until no set grows, and builds an LL(1) table written beside
 * the given name as a .tbl file. Compile must run and succeed before GenerateParseTable, which
 * reads alts[0] and the sets Compile creates. Both steps add to Errors.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Set = System.Collections.Generic.HashSet<string>;

namespace Renberel.Compilers.VisualBNF.Interop
{
	public class InteropCompiler
	{
		public List<string> Errors = new();
		// Each alternative is its rule's name followed by its symbols.
		List<string[]> alts = new();
		Dictionary<string, Set> first = new();
		Dictionary<string, Set> follow = new();

		public bool Compile(string bnf)
		{
			string[] lines = bnf.Split('\n');
			for (int n = 0; n < lines.Length; n++)
			{
				Match m = Regex.Match(lines[n], @"^\s*(<[^\s>]+>)\s*::=(.*)");
				if (m.Success)
				{
					first[m.Groups[1].Value] = new();
					follow[m.Groups[1].Value] = new();
					// An empty alternative, as in "<a> ::= x |", becomes just the rule name, so
					// the rule can derive nothing.
					foreach (string alt in m.Groups[2].Value.Split('|'))
						alts.Add(Regex.Split((m.Groups[1].Value + " " + alt).Trim(), @"\s+"));
				} else if (lines[n].Trim() != "")
				{
					Errors.Add("Line " + (n + 1) + ": expected <name> ::= symbols");
				}
			}
			// TryAdd succeeds only for names no rule defined.
			foreach (string[] a in alts)
				foreach (string s in a)
					if (s.StartsWith("<") && first.TryAdd(s, new Set()))
						Errors.Add("Undefined nonterminal " + s);
			if (alts.Count == 0)
				Errors.Add("No rules");
			return Errors.Count == 0;
		}

		public bool GenerateParseTable(string name)
		{
			// The first rule's name is the start symbol, so "$" (end of input) may follow it.
			follow[alts[0][0]].Add("$");
			for (bool grown = true; grown; )
			{
				grown = false;
				foreach (string[] a in alts)
				{
					// The empty string stands for deriving nothing; seeding the tail with it
					// records nullable alternatives.
					grown |= Grow(first[a[0]], First(a, 1, new Set { "" }));
					for (int i = 1; i < a.Length; i++)
						if (a[i].StartsWith("<"))
							grown |= Grow(follow[a[i]], First(a, i + 1, follow[a[0]]));
				}
			}
			List<string> table = new();
			Set cells = new();
			foreach (string[] a in alts)
				foreach (string t in First(a, 1, follow[a[0]]))
				{
					string cell = a[0] + " " + t;
					// Two alternatives of one rule claiming the same terminal.
					if (!cells.Add(cell))
						Errors.Add("LL(1) conflict: " + a[0] + " on " + t);
					table.Add((cell + " ::= " + string.Join(" ", a, 1, a.Length - 1)).TrimEnd());
				}
			if (Errors.Count > 0)
				return false;
			File.WriteAllLines(Path.ChangeExtension(name, ".tbl"), table);
			return true;
		}

		// FIRST of a[i..], with tail added where all of them can derive nothing.
		Set First(string[] a, int i, Set tail)
		{
			Set r = new();
			for (; i < a.Length; i++)
			{
				// For a = [<s>, <x>, b] with FIRST(<x>) = {c, ""}, from i = 1 this gives {c, b}.
				Set f = a[i].StartsWith("<") ? first[a[i]] : new Set { a[i] };
				r.UnionWith(f);
				r.Remove("");
				if (!f.Contains(""))
					return r;
			}
			r.UnionWith(tail);
			return r;
		}

		static bool Grow(Set s, Set more)
		{
			int n = s.Count;
			s.UnionWith(more);
			return s.Count > n;
		}
	}
}
