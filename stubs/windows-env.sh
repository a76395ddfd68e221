# Stand-in for the Windows 7 host that TweakMe! expects; source it before the start or test command.
# It lays out a stand-in drive (TWEAKME_DRIVE, default /tmp/tweakme-drive) whose folder names hold
# the backslashes of Windows paths, as Mono sees them, points the Windows environment variables and
# Mono's special folders at it, puts stubs/ (net, wmic) first on PATH and registers .NET Framework
# 3.5 in Mono's registry as Windows 7 has it.
stubs_dir="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
export TWEAKME_DRIVE="${TWEAKME_DRIVE:-/tmp/tweakme-drive}"
tweakme_user="$(id -un)"
mkdir -p "$TWEAKME_DRIVE/C:\\Users/$tweakme_user" "$TWEAKME_DRIVE/C:\\Windows" "$TWEAKME_DRIVE/C:\\Windows\\Temp" \
    "$TWEAKME_DRIVE/C:\\Users\\$tweakme_user\\AppData\\Local" "$TWEAKME_DRIVE/C:\\Users\\$tweakme_user\\AppData\\Roaming"
export HOMEDRIVE="$TWEAKME_DRIVE/C:"
export HOMEPATH="\\Users\\$tweakme_user"
export windir="$TWEAKME_DRIVE/C:\\Windows"
export XDG_DATA_HOME="$TWEAKME_DRIVE/C:\\Users\\$tweakme_user\\AppData\\Local"
export XDG_CONFIG_HOME="$TWEAKME_DRIVE/C:\\Users\\$tweakme_user\\AppData\\Roaming"
case ":$PATH:" in *":$stubs_dir:"*) ;; *) export PATH="$stubs_dir:$PATH" ;; esac
csharp -e 'Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5", "Install", 1, Microsoft.Win32.RegistryValueKind.DWord);' >/dev/null
