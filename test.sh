#!/bin/bash
# Greps what the built program prints and writes for small grammars.
d=$(mktemp -d) p=0 f=0
dotnet build -o $d/bin bnf.csproj || exit 1
cd $d
run() { printf "$2" > $1.bnf; dotnet bin/bnf.dll $1.bnf > $1.out; }
check() { if grep -q "$1" $2; then ((p++)); else ((f++)); echo "FAIL: $1"; fi; }
run ll '<S> ::= <A> b\n<A> ::= a |\n'
check 'Build succeeded' ll.out
check '^<A> b ::=$' ll.tbl
run lr '<E> ::= <E> + id | id\n'
check 'LL(1) conflict: <E> on id' lr.out
run bad 'junk\r\n<S> ::= <X>\n'
check 'Line 1: expected' bad.out
check 'Undefined nonterminal <X>' bad.out
echo "$p passed, $f failed"
((f == 0))
