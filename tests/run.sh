#!/usr/bin/env bash
# Builds ProcessManager, then runs the exe under Mono as a user runs it.
# Tray programs are copies of /bin/sleep under their names.
cd "$(dirname "$0")/.." || exit 1
dotnet build -nologo -v q ProcessManager.csproj >/dev/null || { echo "build failed"; exit 1; }
exe=bin/Debug/net48/ProcessManager.exe
passed=0 failed=0
check() { if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi; }
dir=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$dir"' EXIT
for name in CoDeSysSPSysTray CoDeSysControlSysTray GatewaySysTray OtherProgram; do cp /bin/sleep "$dir/$name"; done
start() { "$dir/$1" 300 & pid=$!; sleep 0.3; }
# Ends a started process; code tells how it ended: 137 if it was already killed, 143 if it still ran.
end() { kill -TERM "$1" 2>/dev/null; wait "$1" 2>/dev/null; code=$?; }

out=$(mono $exe "/?")
check "/? prints the example call" '[[ $out == *"Example-Call: ProcessManager.exe kill"* ]]'
check "/? names what kill ends" '[[ $out == *"This call will kill the processes"*"GatewaySysTray"*"ENI Server"* ]]'

trays=()
for name in CoDeSysSPSysTray CoDeSysSPSysTray CoDeSysControlSysTray GatewaySysTray; do start $name; trays+=($pid); done
start OtherProgram; other=$pid
mono $exe kill; status=$?
check "kill exits 0 though no service exists" '[ $status -eq 0 ]'
for p in "${trays[@]}"; do end $p; check "kill ends tray process $p" '[ $code -eq 137 ]'; done
end $other; check "kill leaves another process running" '[ $code -eq 143 ]'

out=$(mono $exe); status=$?
check "no argument prints Invalid parameters and exits 0" '[ "$out" = "Invalid parameters" ] && [ $status -eq 0 ]'
for arg in "/?" unknown; do
  start GatewaySysTray
  out=$(mono $exe "$arg")
  end $pid; check "$arg ends no tray process" '[ $code -eq 143 ]'
done
check "an unknown argument prints nothing" '[ -z "$out" ]'

echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
