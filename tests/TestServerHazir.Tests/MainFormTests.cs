/*
 * Tests that drive MainForm through its own controls: buttons are clicked by their text, fields
 * are filled by row of the three-column grid, and the generated script is read from the multiline
 * output box and Status. The platform test points the ProgramFiles variables at a temporary tree
 * so that the ComboBox lists fake installs, and restores them in finally. The capture test runs
 * the built program under mono and checks that each saved image matches the size of the window it
 * captured.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// WinForms under Mono wants one UI thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization=true)]

namespace ObleRio.TestServerHazir.Tests {
    public class MainFormTests {
        // As Ky.Run sets them before the first window.
        static MainFormTests(){Application.EnableVisualStyles();Application.SetCompatibleTextRenderingDefault(false);}
        /// <summary>
        /// Depth-first, each control before its children, so lookups reach controls nested in
        /// panels.
        /// </summary>
        static IEnumerable<Control> All(Control c){return c.Controls.Cast<Control>().SelectMany(x=>new[]{x}.Concat(All(x)));}
        /// <summary>
        /// Single throws if no button or more than one carries the text, so a renamed or duplicated
        /// button fails here.
        /// </summary>
        static void Click(Form f,string text){All(f).OfType<Button>().Single(b=>b.Text==text).PerformClick();}
        /// <summary>
        /// The only TableLayoutPanel with three columns is the field grid; column 1 holds the
        /// TextBox, and rows 0 to 3 are name, folder, .dt source and user.
        /// </summary>
        static TextBox Field(Form f,int row){return (TextBox)All(f).OfType<TableLayoutPanel>().Single(t=>t.ColumnCount==3).GetControlFromPosition(1,row);}
        static TextBox Out(Form f){return All(f).OfType<TextBox>().Single(t=>t.Multiline);}
        /// <summary>
        /// PerformClick does nothing on a button that cannot be selected, so the form must be shown
        /// first.
        /// </summary>
        static MainForm Open(){var f=new MainForm();f.Show();return f;}

        [Fact]
        public void GenerateWritesRestoreOnlyForDtSource(){
            using(var f=Open()){
                Field(f,0).Text="Baza1";Field(f,1).Text=@"C:\T\Baza1";Field(f,2).Text=@"C:\Y\dump.DT";Field(f,3).Text="Tst";
                Click(f,"⚙  Əmrləri yarat");
                string s=Out(f).Text;
                Assert.Contains("if not exist \"C:\\T\\Baza1\" mkdir \"C:\\T\\Baza1\"",s);
                Assert.Contains("CREATEINFOBASE File=\"C:\\T\\Baza1\";",s);
                Assert.Contains("CONFIG /F\"C:\\T\\Baza1\" /RestoreIB \"C:\\Y\\dump.DT\"",s);
                Assert.Contains("/CreateUser \"Tst\" ",s);
                Assert.Contains("rem [Baza1]",s);
                Assert.StartsWith("Əmrlər hazırdır.",f.Status);
                // With the .dt field empty, the restore step must go and a remark must take its
                // place.
                Field(f,2).Text="";
                Click(f,"⚙  Əmrləri yarat");
                Assert.DoesNotContain("RestoreIB",Out(f).Text);
                Assert.Contains("rem 3) Mənbə .dt verilmədi",Out(f).Text);
            }
        }

        [Fact]
        public void SampleFillsFieldsAndGenerates(){
            using(var f=Open()){
                // Odd starting values show that Nümunə overwrites fields, the empty source
                // included.
                Field(f,0).Text="X";Field(f,2).Text="";
                Click(f,"Nümunə");
                Assert.Equal("Ticaret_TEST",Field(f,0).Text);
                Assert.Equal(@"D:\Yedek\Ticaret_2026-11-20.dt",Field(f,2).Text);
                Assert.Contains("/RestoreIB \"D:\\Yedek\\Ticaret_2026-11-20.dt\"",Out(f).Text);
            }
        }

        [Fact]
        public void CopyPutsScriptOnClipboardOnlyOnceGenerated(){
            using(var f=Open()){
                // Kopyala before any script exists must leave Status unchanged.
                string before=f.Status;
                Click(f,"Kopyala");
                Assert.Equal(before,f.Status);
                Click(f,"Nümunə");Click(f,"Kopyala");
                Assert.Equal("Əmrlər panoya kopyalandı.",f.Status);
                Assert.Equal(Out(f).Text,Clipboard.GetText());
            }
        }

        [Fact]
        public void PlatformListsInstalledNewestFirstAndTypedVersionWins(){
            string pf=Path.Combine(Path.GetTempPath(),"pf"+Guid.NewGuid().ToString("N"));
            // As strings "8.3.9.2000" sorts above "8.3.24.1548"; as Versions, 24 beats 9, so the
            // expected order proves a Version sort.
            foreach(var v in new[]{"8.3.9.2000","8.3.24.1548"}){Directory.CreateDirectory(Path.Combine(pf,"1cv8",v,"bin"));File.WriteAllText(Path.Combine(pf,"1cv8",v,"bin","1cv8.exe"),"");}
            // Not a version, so Platforms skips it.
            Directory.CreateDirectory(Path.Combine(pf,"1cv8","common"));
            string old=Environment.GetEnvironmentVariable("ProgramFiles"),old86=Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            // The x86 root points to a folder that does not exist, which Platforms passes over.
            Environment.SetEnvironmentVariable("ProgramFiles",pf);Environment.SetEnvironmentVariable("ProgramFiles(x86)",Path.Combine(pf,"none"));
            try{
                using(var f=Open()){
                    var box=All(f).OfType<ComboBox>().Single();
                    Assert.Equal(new[]{"8.3.24.1548","8.3.9.2000"},box.Items.Cast<object>().Select(i=>i.ToString()));
                    // Index 1 is the older platform, whose exe path must appear in the script.
                    box.SelectedIndex=1;Click(f,"⚙  Əmrləri yarat");
                    Assert.Contains("\""+Path.Combine(pf,"1cv8","8.3.9.2000","bin","1cv8.exe")+"\" CREATEINFOBASE",Out(f).Text);
                    // A typed version that is not in the list still builds a path, under
                    // C:\Program Files rather than the variable's folder.
                    box.Text="8.3.25.1000";Click(f,"⚙  Əmrləri yarat");
                    Assert.Contains("\"C:\\Program Files\\1cv8\\8.3.25.1000\\bin\\1cv8.exe\" CREATEINFOBASE",Out(f).Text);
                }
            }finally{Environment.SetEnvironmentVariable("ProgramFiles",old);Environment.SetEnvironmentVariable("ProgramFiles(x86)",old86);Directory.Delete(pf,true);}
        }

        // The built program, beside the stand-in libdwmapi.so.
        static readonly string Exe=Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests","TestServerHazir.Tests"),Path.Combine("src","TestServerHazir")),"TestServerHazir.exe");
        /// <summary>
        /// Starts the program with --kyshot, waits up to 60 seconds, kills it on timeout and fails,
        /// then returns the PNG's size.
        /// </summary>
        static Size Shot(string args){
            string png=Path.Combine(Path.GetTempPath(),Guid.NewGuid().ToString("N")+".png");
            using(var p=Process.Start(new ProcessStartInfo("mono","\""+Exe+"\" --kyshot="+png+" "+args){UseShellExecute=false})){
                bool quit=p.WaitForExit(60000);if(!quit)p.Kill();
                Assert.True(quit,"the program did not quit by itself");
            }
            // Image.FromFile holds the file open until disposed, so the size is copied out before
            // the delete.
            Size size;using(var img=Image.FromFile(png))size=img.Size;
            File.Delete(png);return size;
        }

        [Fact]
        public void CaptureWritesWindowThenAboutDialogAndQuits(){
            Size main,about;
            using(var f=Open())main=f.Size;
            // AboutText is private static, so reflection reads it for an identical About dialog.
            var text=(string)typeof(MainForm).GetField("AboutText",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static).GetValue(null);
            using(var a=new KyAbout("Test Server Hazırlayıcı","Lokal test bazası və istifadəçi üçün hazır əmrlər",text)){a.Show();about=a.Size;}
            Assert.Equal(main,Shot(""));
            Assert.Equal(about,Shot("--kyabout"));
        }
    }
}
