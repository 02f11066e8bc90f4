/*
 * Supplies a shared window frame and look for the tools. KyForm builds a white header with logo,
 * title, subtitle and an about button, then a two-colour stripe, a dark status bar with a site
 * link, and a padded Body panel that derived forms fill. KyAbout is the about dialog that KyForm
 * opens from the logo, the header button or F1. Ky holds the colours, fonts, embedded images,
 * version, button factory and startup helper that both forms use. When the program is started with
 * a --kyshot= argument, KyForm captures a picture of itself, or of a form a subclass shows, to a
 * PNG file and exits the application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace ObleRio {
/// <summary>
/// Base form for a tool: subclasses put their controls into Body, may add buttons to HeaderButtons,
/// report progress through Status, and may override PrepareShot or PrepareShotAsync to load sample
/// data for the screenshot mode.
/// </summary>
public class KyForm:Form {
 protected readonly Panel Body;
 protected readonly FlowLayoutPanel HeaderButtons;
 readonly Label _status;
 readonly string _title,_subtitle,_aboutText;
 /// <summary>
 /// Form that the screenshot captures instead of this one; ShowCentered sets it, so the last form
 /// shown that way wins, and null means this form is captured.
 /// </summary>
 protected Form ShotTarget;
 public KyForm(string title,string subtitle,string aboutText){
  _title=title;_subtitle=subtitle;_aboutText=aboutText;
  Text=title+" – ObleRio";Icon=Ky.AppIcon;Font=Ky.UiFont;BackColor=Ky.Back;
  AutoScaleMode=AutoScaleMode.Dpi;
  StartPosition=FormStartPosition.CenterScreen;MinimumSize=new Size(900,600);Size=new Size(1200,780);
  var header=new Panel{Dock=DockStyle.Top,Height=68,BackColor=Color.White};
  var logo=new PictureBox{Image=Ky.Mark,SizeMode=PictureBoxSizeMode.Zoom,Size=new Size(48,48),Location=new Point(14,10),Cursor=Cursors.Hand};
  logo.Click+=delegate{ShowAbout();};
  var t=new Label{Text=title,Font=Ky.TitleFont,ForeColor=Ky.Dark,AutoSize=true,Location=new Point(70,9)};
  var s=new Label{Text=subtitle,Font=Ky.SubFont,ForeColor=Ky.Gray,AutoSize=true,Location=new Point(72,40)};
  // Docked to the right of the header and sized to its buttons; buttons added later follow the
  // about button in the flow order.
  HeaderButtons=new FlowLayoutPanel{Dock=DockStyle.Right,AutoSize=true,AutoSizeMode=AutoSizeMode.GrowAndShrink,
   WrapContents=false,Padding=new Padding(0,18,12,0),BackColor=Color.White};
  HeaderButtons.Controls.Add(Ky.Btn("ObleRio haqqında",false,delegate{ShowAbout();}));
  header.Controls.AddRange(new Control[]{HeaderButtons,logo,t,s});
  // rəng zolağı
  var stripe=new Panel{Dock=DockStyle.Top,Height=4};
  stripe.Paint+=delegate(object se,PaintEventArgs e){
   // Red takes 62% of the width by integer arithmetic and yellow fills the rest, e.g. at width
   // 1184, r = 1184*62/100 = 734 and the yellow band is 450 pixels wide.
   int w=stripe.Width;int r=w*62/100;
   using(var red=new SolidBrush(Ky.Red))e.Graphics.FillRectangle(red,0,0,r,4);
   using(var ye=new SolidBrush(Ky.Yellow))e.Graphics.FillRectangle(ye,r,0,w-r,4);};
  // Repainting on every resize keeps the split at 62% of the new width instead of leaving the old
  // split in place.
  stripe.Resize+=delegate{stripe.Invalidate();};
  var st=new Panel{Dock=DockStyle.Bottom,Height=28,BackColor=Ky.Dark};
  _status=new Label{Dock=DockStyle.Fill,ForeColor=Color.White,TextAlign=ContentAlignment.MiddleLeft,Padding=new Padding(10,0,0,0),Text="Hazırdır"};
  var link=new LinkLabel{Dock=DockStyle.Right,AutoSize=true,TextAlign=ContentAlignment.MiddleRight,Padding=new Padding(0,6,10,0),
   Text="ObleRio · 1C proqramlaşdırma və təhsil mərkəzi · oblerio.example",LinkColor=Ky.Yellow,ActiveLinkColor=Color.White,LinkBehavior=LinkBehavior.HoverUnderline};
  // Only the trailing site name is clickable: the area starts at the text length minus the name's
  // length, so it stays right as long as the name stays at the end of the text.
  link.LinkArea=new LinkArea(link.Text.Length-"oblerio.example".Length,"oblerio.example".Length);
  link.LinkClicked+=delegate{Ky.OpenUrl("https://oblerio.example");};
  st.Controls.Add(_status);st.Controls.Add(link);
  Body=new Panel{Dock=DockStyle.Fill,Padding=new Padding(12),BackColor=Ky.Back};
  // Docked controls are laid out in reverse order of addition, so the status bar and header take
  // their edges first, the stripe sits under the header, and Body, added first, fills what
  // remains.
  Controls.Add(Body);Controls.Add(stripe);Controls.Add(header);Controls.Add(st);
  // KeyPreview lets the form see F1 before the focused child control does, so the about dialog
  // opens from anywhere in the window.
  KeyPreview=true;KeyDown+=delegate(object se,KeyEventArgs e){
   if(e.KeyCode==Keys.F1){ShowAbout();e.Handled=true;}};
  // The text after the nine-character prefix "--kyshot=" is used as the path of the PNG file.
  string shot=Environment.GetCommandLineArgs().FirstOrDefault(a=>a.StartsWith("--kyshot="));
  if(shot!=null){ // gizli nümunə rejimi (daxili kadr alma)
   bool about=Environment.GetCommandLineArgs().Contains("--kyabout");
   // Runs once the form is visible: wait, load sample data, wait again so layout settles, pick the
   // target, bring it to the front, copy its screen area, save, and exit.
   Shown+=async delegate{
    await Task.Delay(1500);
    // A failure while preparing sample data is ignored, so a picture is still taken.
    try{await PrepareShotAsync();}catch{}
    await Task.Delay(1500);
    Form target=ShotTarget??this;
    if(about){
     // With --kyabout, the about dialog is shown modelessly over the form and becomes the capture
     // target.
     var a=new KyAbout(_title,_subtitle,_aboutText){StartPosition=FormStartPosition.CenterParent};
     a.Show(this);target=a;await Task.Delay(800);
    }
    // CopyFromScreen copies whatever pixels are on screen, so the target is made topmost and
    // activated first to be in front of other windows.
    target.TopMost=true;target.Activate();target.Refresh();
    await Task.Delay(600);
    Rectangle b=target.Bounds;
    // When the window manager call succeeds (returns 0), the rectangle it reports replaces Bounds;
    // otherwise Bounds is kept.
    RECT frame;if(DwmGetWindowAttribute(target.Handle,9,out frame,System.Runtime.InteropServices.Marshal.SizeOf(typeof(RECT)))==0)b=Rectangle.FromLTRB(frame.L,frame.T,frame.R,frame.B);
    using(var bmp=new Bitmap(b.Width,b.Height)){
     using(var g=Graphics.FromImage(bmp))g.CopyFromScreen(b.Location,Point.Empty,b.Size);
     bmp.Save(shot.Substring(9),System.Drawing.Imaging.ImageFormat.Png);}
    Application.Exit();};
  }
 }
 protected virtual void PrepareShot(){}
 /// <summary>
 /// Subclasses override PrepareShot for synchronous work or PrepareShotAsync when they need to
 /// await; the default async version just calls PrepareShot.
 /// </summary>
 protected virtual Task PrepareShotAsync(){PrepareShot();return Task.CompletedTask;}
 /// <summary>
 /// Shows f as an owned modeless window centred on this form and records it as ShotTarget; e.g. for
 /// this form at (100,50) sized 1200x780 and f sized 400x300, f goes to (500,290).
 /// </summary>
 protected void ShowCentered(Form f){
  f.StartPosition=FormStartPosition.Manual;
  f.Show(this);
  f.Location=new Point(this.Left+(this.Width-f.Width)/2,this.Top+(this.Height-f.Height)/2);
  ShotTarget=f;
 }
[System.Runtime.InteropServices.DllImport("dwmapi.dll")]
 static extern int DwmGetWindowAttribute(IntPtr hwnd,int attr,out RECT rect,int size);
 private struct RECT{public int L,T,R,B;}
 /// <summary>
 /// Refresh repaints the label at once, so a status set before a long synchronous step is visible
 /// while that step runs.
 /// </summary>
 public string Status{get{return _status.Text;}set{_status.Text=value;_status.Refresh();}}
 public void ShowAbout(){using(var d=new KyAbout(_title,_subtitle,_aboutText))d.ShowDialog(this);}
}
/// <summary>
/// Fixed, auto-sizing dialog: logo beside the name, version and description, then a stripe, a fixed
/// block of organisation text, and Close and site buttons.
/// </summary>
public class KyAbout:Form {
 public KyAbout(string app,string subtitle,string aboutApp){
  // MaximumSize with height 0 limits only the width, so long text wraps at w pixels and the label
  // grows downward.
  Label L(string t,Font f,Color c,int w,Padding m){return new Label{Text=t,Font=f,ForeColor=c,AutoSize=true,MaximumSize=new Size(w,0),Margin=m};}
  Text="ObleRio haqqında";Icon=Ky.AppIcon;Font=Ky.UiFont;BackColor=Color.White;
  FormBorderStyle=FormBorderStyle.FixedDialog;MaximizeBox=false;MinimizeBox=false;ShowInTaskbar=false;
  StartPosition=FormStartPosition.CenterParent;AutoScaleMode=AutoScaleMode.Dpi;
  // The dialog grows or shrinks to fit the panel plus its 20-pixel padding.
  AutoSize=true;AutoSizeMode=AutoSizeMode.GrowAndShrink;
  Padding=new Padding(20);
  var panel=new TableLayoutPanel{ColumnCount=1,AutoSize=true,AutoSizeMode=AutoSizeMode.GrowAndShrink,Location=new Point(20,20)};
  // başlıq: loqo + tətbiqin adı + versiya
  var head=new TableLayoutPanel{ColumnCount=2,AutoSize=true,AutoSizeMode=AutoSizeMode.GrowAndShrink,Margin=new Padding(0)};
  var logo=new PictureBox{Image=Ky.Logo,SizeMode=PictureBoxSizeMode.Zoom,Size=new Size(200,200),Margin=new Padding(0,0,16,0)};
  var right=new FlowLayoutPanel{FlowDirection=FlowDirection.TopDown,AutoSize=true,AutoSizeMode=AutoSizeMode.GrowAndShrink,WrapContents=false,Margin=new Padding(0)};
  right.Controls.Add(L(app,Ky.TitleFont,Ky.Dark,424,new Padding(0,4,0,2)));
  right.Controls.Add(L("Versiya "+Ky.Version+" · pulsuz tətbiq",Ky.SubFont,Ky.Gray,424,new Padding(2,0,0,10)));
  right.Controls.Add(L(aboutApp,Ky.UiFont,Ky.Dark,424,new Padding(2,0,0,0)));
  head.Controls.Add(logo,0,0);head.Controls.Add(right,1,0);
  panel.Controls.Add(head);
  // ObleRio haqqında sahəsi
  var sep=new Panel{Size=new Size(640,3),Margin=new Padding(0,14,0,10)};
  sep.Paint+=delegate(object se,PaintEventArgs e){
   // The yellow rectangle starts at the split and is given the full width, so it runs past the
   // edge and gets clipped.
   using(var red=new SolidBrush(Ky.Red))e.Graphics.FillRectangle(red,0,0,sep.Width*62/100,3);
   using(var ye=new SolidBrush(Ky.Yellow))e.Graphics.FillRectangle(ye,sep.Width*62/100,0,sep.Width,3);};
  panel.Controls.Add(sep);
  panel.Controls.Add(L("ObleRio – 1C proqramlaşdırma və təhsil mərkəzi",Ky.UiBold,Ky.Red,640,new Padding(0,0,0,6)));
  panel.Controls.Add(L("ObleRio Bakıda fəaliyyət göstərən komandadır: 1C proqramlaşdırma, sistem inteqrasiyası, n8n əsaslı biznes avtomatlaşdırması və 1C təlimləri (fərdi və korporativ kurslar) üzrə xidmət göstərir.",Ky.UiFont,Ky.Dark,640,new Padding(0,0,0,8)));
  panel.Controls.Add(L("oblerio.example saytında pulsuz 1C emalları, onlayn alətlər (əmək haqqı, kredit, ƏDV kalkulyatorları, QR Studio), 1C xətaları kataloqu, kurs proqramı və məqalələr var. Bu tətbiq ObleRio tərəfindən pulsuz paylanır.",Ky.UiFont,Ky.Dark,640,new Padding(0,0,0,8)));
  panel.Controls.Add(L("Sayt: oblerio.example   ·   Telefon: +000 00 000 00 00",Ky.UiFont,Ky.Gray,640,new Padding(0,0,0,12)));
  // Right-to-left flow puts the first button added, Close, at the right edge with the site button
  // to its left.
  var pb=new FlowLayoutPanel{FlowDirection=FlowDirection.RightToLeft,Size=new Size(640,40),Margin=new Padding(0)};
  var ok=Ky.Btn("Bağla",false,delegate{Close();});
  var site=Ky.Btn("oblerio.example saytına keç",true,delegate{Ky.OpenUrl("https://oblerio.example");});
  pb.Controls.Add(ok);pb.Controls.Add(site);panel.Controls.Add(pb);
  // Close answers both Enter and Escape.
  AcceptButton=ok;CancelButton=ok;
  Controls.Add(panel);
 }
}
/// <summary>
/// The kit's shared look and helpers: colours, fonts, art (embedded from src/art), buttons, the
/// information message, opening a link and the start of a tool.
/// </summary>
public static class Ky {
 public static readonly Color Back=Color.FromArgb(244,245,247),Dark=Color.FromArgb(34,40,49),Gray=Color.FromArgb(110,117,128),
  Red=Color.FromArgb(200,30,45),Yellow=Color.FromArgb(255,196,0);
 public static readonly Font UiFont=new Font("Segoe UI",10f),UiBold=new Font("Segoe UI",10f,FontStyle.Bold),
  TitleFont=new Font("Segoe UI",16f,FontStyle.Bold),SubFont=new Font("Segoe UI",9f),Mono=new Font(FontFamily.GenericMonospace,10f);
 /// <summary>
 /// Looks up an embedded resource by its exact manifest name, so the names passed below must match
 /// the embedded files.
 /// </summary>
 static System.IO.Stream Art(string name){return typeof(Ky).Assembly.GetManifestResourceStream(name);}
 public static readonly Icon AppIcon=new Icon(Art("Ky.ico"));
 public static readonly Image Mark=Image.FromStream(Art("KyMark.png")),Logo=Image.FromStream(Art("KyLogo.png"));
 /// <summary>
 /// Three components of the assembly version, e.g. 1.4.2 for 1.4.2.0.
 /// </summary>
 public static readonly string Version=typeof(Ky).Assembly.GetName().Version.ToString(3);
 /// <summary>
 /// Every button sizes to its text and has an 8-pixel right margin that spaces buttons in flow
 /// panels; primary buttons are flat, borderless, red with white text.
 /// </summary>
 public static Button Btn(string text,bool primary,EventHandler onClick){
  var b=new Button{Text=text,AutoSize=true,AutoSizeMode=AutoSizeMode.GrowAndShrink,Padding=new Padding(8,2,8,2),Margin=new Padding(0,0,8,0),Cursor=Cursors.Hand};
  if(primary){b.FlatStyle=FlatStyle.Flat;b.FlatAppearance.BorderSize=0;b.BackColor=Red;b.ForeColor=Color.White;}
  b.Click+=onClick;return b;
 }
 public static void Info(IWin32Window owner,string text){MessageBox.Show(owner,text,"ObleRio",MessageBoxButtons.OK,MessageBoxIcon.Information);}
 // Where the system has no browser for the address (as under Mono here), nothing further happens.
 public static void OpenUrl(string url){try{System.Diagnostics.Process.Start(url);}catch(System.ComponentModel.Win32Exception){}}
 /// <summary>
 /// Visual styles and the text rendering default have to be set before any window exists, which is
 /// why create is called only after them.
 /// </summary>
 public static void Run(Func<Form> create){
  Application.EnableVisualStyles();Application.SetCompatibleTextRenderingDefault(false);
  Application.Run(create());
 }
}
}
