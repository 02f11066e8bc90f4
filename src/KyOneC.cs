using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace ObleRio {
/// <summary>
/// The 1C platforms installed on this computer: each Program Files folder's 1cv8\&lt;version&gt;
/// that holds bin\1cv8.exe.
/// </summary>
public static class KyOneC {
 /// <summary>
 /// One installed platform; lists show its version.
 /// </summary>
 public class Platform {
  public readonly Version Version;public readonly string Exe;
  public Platform(Version version,string exe){Version=version;Exe=exe;}
  public override string ToString(){return Version.ToString();}
 }
 /// <summary>
 /// Newest version first; folders that are no version (common, conf) or lack 1cv8.exe, and Program
 /// Files folders that do not exist, are passed over.
 /// </summary>
 public static List<Platform> Platforms(){
  var found=new List<Platform>();
  var roots=new[]{"ProgramFiles","ProgramFiles(x86)"}.Select(Environment.GetEnvironmentVariable)
   .Where(r=>!string.IsNullOrEmpty(r)).Distinct(StringComparer.OrdinalIgnoreCase).Select(r=>Path.Combine(r,"1cv8"));
  foreach(var root in roots.Where(Directory.Exists))
   foreach(var dir in Directory.GetDirectories(root)){
    Version v;string exe=Path.Combine(dir,"bin","1cv8.exe");
    if(Version.TryParse(Path.GetFileName(dir),out v)&&File.Exists(exe))found.Add(new Platform(v,exe));
   }
  return found.OrderByDescending(p=>p.Version).ToList();
 }
}
}
