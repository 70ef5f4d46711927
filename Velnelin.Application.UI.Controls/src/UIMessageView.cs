/*
 * Displays one mail message in an embedded browser control, with a strip listing its attachments.
 * ShowMessage prefers the HTML part over plain text (converted by TextToHtml) and prepends an
 * optional header block. For HTML it blanks image sources and keeps the unstripped page in
 * last_body_ for the images button. Double-clicking an attachment offers to open it from a
 * temporary file, deleted when the launched process exits, or to save it; both go through the
 * SaveAttachment overload, which loads data on demand via the provider plugin. Navigation inside
 * the browser is cancelled and handed to a mail editor or the shell.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DevExpress.XtraEditors;
using Velnelin.Application.ObjectModel;
using Velnelin.Core;
using HtmlAgilityPack;
using log4net;

namespace Velnelin.Application.UI.Controls
{
	/// <summary>
	/// Summary description for UIMessageView.
	/// </summary>
	public class UIMessageView : UserControl
	{
		private static Regex hrefRegex_ = new Regex(@"(http://(?:(?!&nbsp;)[^\s])+)", RegexOptions.Compiled);
		/// <summary>
		/// Host shell, set through the Shell property; used to create mail editors and to reach the
		/// plugin that loads attachments.
		/// </summary>
		private IShell		shell_;
		/// <summary>
		/// Filled lazily by MessageProvider on first use.
		/// </summary>
		private IMessageDataProvider messageProvider_;
		private IMessage		message_;
		private string		original_content_;
		private ImageList	attachmentImages;
		private SimpleButton btnImages;
		private global::System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private global::DevExpress.XtraEditors.PanelControl pnlMessage;
		private ExWebControl htmlControl1;
		private DevExpress.XtraEditors.PanelControl pnlAttachments;
		private global::System.Windows.Forms.PictureBox pictureBox1;
		private DevExpress.XtraEditors.ImageListBoxControl lstAttachments;
		private bool show_address_ = true;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private bool shouldNavigate_ = true;
		/// <summary>
		/// Page reloaded by the images button. For HTML messages it holds the header plus the
		/// unstripped body, and is set only when image sources were cleared. For plain text it
		/// holds the full generated page. It is null when there is nothing to reload.
		/// </summary>
		private string last_body_ = null;
		/// <summary>
		/// One-shot flag set by LinkClicked after it hands a link elsewhere;
		/// htmlControl1_Navigating cancels the next navigation and clears it.
		/// </summary>
		private bool cancelNavigate_ = false;

		/// <summary>
		/// Wraps an attachment for the list box; ToString gives the file name followed by a size in
		/// parentheses.
		/// </summary>
		public class AttachmentItem
		{
		    private string sizeString_;
		    private IMessageAttachment attachment_;

		    public AttachmentItem(IMessageAttachment attachment)
		    {
			    attachment_ = attachment;
			    int size = attachment.Size;
			    sizeString_ = "";
			    // Sizes up to 102400 bytes are shown as plain bytes, e.g. 500 gives "(500)".
			    // Larger ones are shown in KB, or in MB above Utility.MegaByte, with integer
			    // division dropping any fraction.
			    if (size > 102400 ) 	//If the file is over 100kbytes...
			    {
				    if (size > Utility.MegaByte )	//If the file is over 1Mbyte...
				    {
					    sizeString_ = string.Format("({0} MB)", size / Utility.MegaByte);
				    }
				    else
				    {
					    sizeString_ = string.Format("({0} KB)", size / Utility.KiloByte);
				    }
			    }
			    else
			    {
				    sizeString_ = string.Format("({0})", size);
			    }
		    }
	
		    public override string ToString()
		    {
			    return string.Format("{0} {1}", attachment_.FileName, sizeString_);
		    }
		    public IMessageAttachment Attachment
		    {
			    get
			    {
				    return attachment_;
			    }
		    }
	    }

		public UIMessageView()
		{
			InitializeComponent();
		}

		public bool ShowAddressPanel
		{
			get
			{
				return show_address_;
			}
			set
			{
				show_address_ = value;
			}
		}

		/// <summary>
		/// Write-only; it must be assigned before an attachment that is not yet loaded is opened or
		/// saved, since MessageProvider dereferences it.
		/// </summary>
		public IShell Shell
		{
			set
			{
				shell_ = value;
			}
		}

		//Escapes the text, links http addresses and turns the line breaks into <br>'s
		public string TextToHtml(string text)
		{
			// Escaping runs before linking, so the anchor tags added afterwards are not escaped.
			// Spaces become &nbsp;, which keeps runs of spaces visible.
			StringBuilder sb = new StringBuilder(text);
			sb.Replace("<", "&lt;");
			sb.Replace(">", "&gt;");
			sb.Replace("\"", "&quot;");
			sb.Replace(" ", "&nbsp;");

			text = hrefRegex_.Replace(sb.ToString(), @"<a href=""$1"">$1</a>");
			sb = new StringBuilder(text);

			StringReader reader = new StringReader(sb.ToString());
			StringWriter sw = new StringWriter();
			// Each line, including the last, gets a trailing <br>. ReadLine strips \r\n, \n or \r,
			// so all line-ending styles convert alike. Empty text returns an empty string.
			while(reader.Peek() > -1)
			{
				string line = reader.ReadLine();
				sw.Write(line +  "<br>");
			}
			return sw.GetStringBuilder().ToString();
		}

		public void ShowMessage(IMessage message)
		{
			UnhookLinks();
			// The browser stays hidden unless an HTML or plain-text part is found. With neither,
			// PrintMessage does nothing and SaveMessage reports an error.
			htmlControl1.Visible = false;

			// A null message clears the attachment list and leaves the previous page in the hidden
			// browser.
			if(message == null)
			{
				message_ = null;
				lstAttachments.Items.Clear();
				pnlAttachments.Visible = false;
				return;
			}

			message_ = message;
			btnImages.Visible = false;
			
			StringBuilder headers = new StringBuilder();
			// The header block is built only when ShowAddressPanel is true; an empty builder later
			// means no header div is added.
			if(show_address_)
			{
				headers.Append("<span style='font: 8.5pt Tahoma'>");
				headers.Append(MessageViewHelper.CreateHeader(message));
				headers.Append("</span>");
			}
		
			IMessageContent content = null;
			last_body_ = null;

			// HTML content wins over plain text when both are present.
			if ( (content = message.Contents.GetContentByType("text/html")) != null)
			{
				htmlControl1.Visible = true;
				string header_string = "";
				if (headers.Length > 0)
				{
				    // The header goes inside a styled div. The html and body tags around it sit
				    // inside HTML comments, so they are not parsed as markup.
				    header_string = string.Format(@"<!-- <html>
                                                 <body bgcolor='white' alink='red' link='blue' vlink='blue'> -->
                                                  <div width=""100%"" style=""background-color:#e3efff; border-bottom: solid 1px black; padding-bottom: 3px; a.link:blue; a.active:red; a.visited:blue"">
                                                  {0}
                                                  </div>
                                                  <br />
                                                 <!-- </body>
                                                </html> -->", headers.ToString());
				}

				// A non-null result means at least one image attribute was blanked. The stripped
				// page is shown, the images button appears, and last_body_ keeps the original so
				// btnImages_Click can restore the images.
				string cleanedContent = RemovePictureLinks(content.Data);
				if (cleanedContent != null)
				{
					btnImages.Visible = true;
					last_body_ = header_string + content.Data;
				}
				else
				{
					cleanedContent = content.Data;
				}

				string html = header_string + cleanedContent;

				try
				{
					htmlControl1.LoadHtmlIntoBrowser(MessageViewHelper.HtmlEncode(html));
				}
				finally
				{
				}
			}
			else if ( (content = message.Contents.GetContentByType("text/plain")) != null)
			{
				htmlControl1.Visible = true;
				string html;
				if (headers.Length > 0)
				{
					// Plain text gets the same styled header div inside a complete document. The
					// converted text goes in a paragraph that breaks long words.
					html = string.Format(@"<html>
                                                 <body alink='red' link='blue' vlink='blue'>
                                                  <div width=""100%"" style=""background-color:#e3efff; border-bottom: solid 1px black; padding-bottom: 3px"">
                                                  {0}
                                                  </div>
                                                  <p STYLE=""word-wrap:break-word;width:100%;left:0"">
                                                  {1}
                                                  </p>
                                                 </body>
                                                </html>", headers.ToString(), TextToHtml(content.Data));
				}
				else
				{
					html = string.Format(@"<html><body><p STYLE=""word-wrap:break-word;width:100%;left:0"">{0}</p></body></html>", TextToHtml(content.Data));
				}

				last_body_ = html;
				try
				{
					htmlControl1.LoadHtmlIntoBrowser(MessageViewHelper.HtmlEncode(last_body_));
				}
				finally
				{
				}
			}

			// Add attachments
			lstAttachments.Items.Clear();

			// The image list is cleared together with the items, so each item's image index points
			// at an icon added for this message.
			attachmentImages.Images.Clear();

			if ( message.Attachments.Count > 0)
			{
				pnlAttachments.Visible = true;
				foreach(IMessageAttachment attachment in message.Attachments)
				{
					// Stays -1, so the item shows no image, when the file name has no extension or
					// no icon is found; otherwise it is the position of the icon just added.
					int index = -1;
					if (System.IO.Path.HasExtension(attachment.FileName))
					{
						// get icon from the extension of the filename
						Icon icon = IconHelper.IconFromExtensionShell(System.IO.Path.GetExtension(attachment.FileName), IconSize.Small);
						if(icon != null)
						{
							attachmentImages.Images.Add(icon);
							index = attachmentImages.Images.Count - 1;
						}
					}
					lstAttachments.Items.Add(new AttachmentItem(attachment),index);
				}
			}
			else
			{
              pnlAttachments.Visible = false;
              lstAttachments.Items.Clear();
			}
		}

		/// <summary>
		/// Replaces the value of every background, src and lowsrc attribute with ""
		/// </summary>
		/// <param name="data">The HTML document containing the image links</param>
		/// <returns>A string containing the document with any image links replaced with empty strings.
		/// Returns null if no image links were replaced.</returns>
		private string RemovePictureLinks(string data)
		{
			HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
			doc.LoadHtml(data);
			// The XPath picks every element with any of the three attributes. HtmlAgilityPack
			// returns null rather than an empty collection when nothing matches, which gives the
			// null result.
			HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes("//*[@background or @lowsrc or @src]");
			if (nodes == null)
			{
				return null;
			}

			bool shouldReconstitute = false;

			foreach (HtmlNode node in nodes)
			{
				// The non-short-circuit |= calls RemoveLink for all three attributes on each node,
				// so an element with both src and lowsrc loses both.
				shouldReconstitute |= RemoveLink(node, "background");
				shouldReconstitute |= RemoveLink(node, "src");
				shouldReconstitute |= RemoveLink(node, "lowsrc");
			}

			if (!shouldReconstitute)
			{
				return null;
			}

			// The document is serialised back through a StringWriter into the builder, so the
			// returned markup is the parser's output rather than the original text.
			StringBuilder hack = new StringBuilder();
			StringWriter disposableStringWriter = new StringWriter(hack);
			doc.Save(disposableStringWriter);
			return hack.ToString();
		}

		private bool RemoveLink(HtmlNode node, string name)
		{
			// The attribute is kept with an empty value rather than removed; the return value
			// tells the caller whether anything changed.
			HtmlAttribute backgroundAttribute = node.Attributes[name];
			if (backgroundAttribute == null) return false;
			backgroundAttribute.Value = "";
			return true;
		}

		private void lblRecipients_WordRecognize(object sender, string word, ref bool recognized)
		{
			// A word counts as an address when its first '@' is neither the first nor the last
			// character: "a@b" passes, "@b" and "a@" fail.
			int at = word.IndexOf('@');
			recognized = at > 0 && at < word.Length - 1;
		}

		private void OpenAttachment(IMessageAttachment attachment)
		{
			// Path.GetFileName drops any directory part of the attachment name, so the file lands
			// directly in the temp folder. FileMode.Create overwrites an earlier file of the same
			// name.
			string outputPath = Path.Combine(
				Path.GetTempPath(), 
				Path.GetFileName(attachment.FileName)
				);
			try
			{
				using(FileStream fileStream = new FileStream(
					outputPath,
					FileMode.Create,
					FileAccess.Write
					))
				{
					// The stream is closed before the shell starts the file, so the launched
					// program can open it.
					try
					{
						SaveAttachment(attachment, fileStream);
					}
					finally
					{
						fileStream.Close();
					}
					Process proc = new Process();
					proc.StartInfo.UseShellExecute = true;
					// EnableRaisingEvents lets Exited fire, and proc_Exited then deletes the temp
					// file.
					proc.EnableRaisingEvents = true;
					proc.StartInfo.FileName = outputPath;
					proc.Exited += new EventHandler(proc_Exited);
					proc.Start();
				}
			}
			catch(Exception ex)
			{
				// Any failure in writing or launching is logged and reported with a single warning
				// box.
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
				XtraMessageBox.Show(this, "Unable to open the attachment", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void proc_Exited(object sender, System.EventArgs e)
		{
			Process proc = sender as Process;
			if(proc == null)
				return;
			try
			{
				// StartInfo.FileName still holds the temp path set in OpenAttachment. A failed
				// delete is only logged, which leaves the file in the temp folder.
				File.Delete(proc.StartInfo.FileName);
			}
			catch(Exception ex)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
			}
		}

		private void SaveAttachment(IMessageAttachment attachment)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			// CreatePrompt asks the user before creating a file that does not exist yet.
			dlg.CreatePrompt = true;
			dlg.FileName = attachment.FileName;
			dlg.Title = "Save Attachment As";
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{				
				// The stream from OpenFile is handed to the overload, which disposes it; write
				// errors are logged and shown as a warning.
				Stream fileStream = dlg.OpenFile();
				try
				{
					SaveAttachment(attachment, fileStream);
				}
				catch(Exception ex)
				{
					BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
					XtraMessageBox.Show(this, "Unable to save attachment", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				finally
				{
					fileStream.Close();
				}
			}
		}

		private IMessageDataProvider MessageProvider
		{
			get
			{
				// Resolved from the shell's plugin context on first use and cached; shell_ must be
				// set by then.
				if (messageProvider_ == null)
				{
					messageProvider_ = shell_.ConfigurationManager.PluginContext.GetPlugin<IMessageDataProvider>();
				}
				return messageProvider_;
			}
		}

		private void SaveAttachment(IMessageAttachment attachment, System.IO.Stream fileStream)
		{
			// Attachment data is fetched from the provider only when not already loaded.
			if (!attachment.IsLoaded)
			{
				MessageProvider.Load(attachment);

			}
			try
			{
				// The using disposes the caller's stream, so every caller gets it closed on
				// return.
				using(System.IO.Stream stream = fileStream)
				{
					stream.Write(attachment.Data, 0, attachment.Data.Length);
				}
			}
			finally
			{
				// Data is set to null whether or not the write succeeded, so the bytes are not
				// kept on the attachment afterwards.
				attachment.Data = null;
			}
		}

		private void btnImages_Click(object sender, System.EventArgs e)
		{
			// The button works once per message: it hides itself and reloads last_body_ with its
			// original image sources.
			btnImages.Visible = false;
			if (last_body_ != null)
			{
				htmlControl1.LoadHtmlIntoBrowser(MessageViewHelper.HtmlEncode(last_body_));
			}
		}

		private void htmlControl1_HasImages(object sender, System.EventArgs e)
		{
			btnImages.Visible = true;
		}

		public void SaveMessage()
		{
			// Filter and extension follow which view is showing. Only the browser view is written,
			// because the other branch throws into the catch.
			if(htmlControl1.Visible)
			{
				saveFileDialog1.Filter = "HTML files|*.html";
				saveFileDialog1.DefaultExt="html";
			}
			else
			{
				saveFileDialog1.Filter = "Text files|*.txt";
				saveFileDialog1.DefaultExt="txt";
			}

			if (saveFileDialog1.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			try
			{
				string hack;
				if (htmlControl1.Visible)
				{
					IHTMLDocument2 doc = htmlControl1.WebbrowserObject.Document as IHTMLDocument2;
					if (doc == null)
						throw new InvalidOperationException();
                        
					IHTMLElement body = doc.body;
					if (body == null)
					{
						throw new InvalidOperationException();
					}                        

					// Only the body's inner HTML is saved, wrapped in bare html tags, so the
					// document head and body attributes are dropped.
					hack = string.Format("<html>{0}</html>", body.innerHTML);
				}
				else
				{
					throw new InvalidOperationException();
				}
				using(FileStream fs = new FileStream(saveFileDialog1.FileName, FileMode.Create))
				{
					// UnicodeEncoding writes UTF-16 little-endian; GetBytes emits no byte-order
					// mark.
					System.Text.UnicodeEncoding encoding = new UnicodeEncoding();
					fs.Write(encoding.GetBytes(hack), 0, encoding.GetByteCount(hack));
				}
				XtraMessageBox.Show("Message contents saved.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch
			{
				// Every failure ends in this one error box, including the
				// InvalidOperationException thrown when there is no document or body.
				XtraMessageBox.Show("Error saving message contents.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		public void PrintMessage(bool preview)
		{
			try
			{
				// Nothing is printed when the browser is hidden.
				if(htmlControl1.Visible)
				{
					if (!preview)
					{
						htmlControl1.Print();
					}
					else
					{
						htmlControl1.PrintPreview();
					}
				}
			}
			catch
			{
				XtraMessageBox.Show("Error printing message contents.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void htmlControl1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			// The text size is reset to Medium each time a document finishes loading.
			htmlControl1.TextSize = TextSizeWB.Medium;
			HookLinks();
		}

		private void Window_Error(object sender, HtmlElementErrorEventArgs e)
		{
			BugTracker.Logger.ErrorFormat("Script error in page {0}, line {1}: {2}", e.Url, e.LineNumber, e.Description);
			// Marking the error as handled suppresses the browser's own script-error dialog once
			// the error is logged.
			e.Handled = true;
		}

		private void UnhookLinks()
		{
			if (htmlControl1.WebbrowserObject == null)
			{
				return;
			}

			if (htmlControl1.WebbrowserObject.Document ==  null)
			{
				return;
			}
		}

		private void HookLinks()
		{
			if (htmlControl1.WebbrowserObject.Document ==  null)
			{
				return;
			}
		}

		/// <summary>
		/// A mailto link with an address opens a new message editor to the text after the prefix,
		/// but only when a shell is set. Any other href that parses as an absolute URI is started
		/// through the shell. Both paths set cancelNavigate_ so the browser does not follow the
		/// link itself. A parse or start failure is ignored, and navigation goes ahead.
		/// </summary>
		private void LinkClicked(object sender, HtmlElementEventArgs e)
		{
			HtmlElement element = sender as HtmlElement;
			IHTMLAnchorElement anchor = element.DomElement as IHTMLAnchorElement;
			if(anchor != null)
			{
				string href=anchor.href;
				if(!string.IsNullOrEmpty(href))
				{
					string mailto="mailto:";
					if(href.StartsWith(mailto, StringComparison.InvariantCultureIgnoreCase) && href.Length>mailto.Length)
					{
						href=href.Substring(mailto.Length);
						if ( shell_ != null )
						{
							UIMailMessageEditor editor=new UIMailMessageEditor(shell_, null, UIMailMessageEditor.Context.NewMessage);
							MessageRecipientCollection col=new MessageRecipientCollection();
							col.Add(new MessageRecipient(href));
							editor.To=col;
							editor.Show();
							cancelNavigate_ = true;
						}
					}
					else
					{
						try
						{
							Uri url=new Uri(href, UriKind.Absolute);
							System.Diagnostics.Process.Start(url.AbsoluteUri);
							cancelNavigate_ = true;
						}
						catch
						{
						}
					}
				}
			}
		}

		private void htmlControl1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			// The flag is cleared after one cancellation so later navigations proceed.
			if (cancelNavigate_)
			{
				e.Cancel = true;
				cancelNavigate_ = false;
			}
		}

		private void lstAttachments_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Only a left double-click on an item holding an attachment opens the choice dialog.
			if(e.Button!= MouseButtons.Left) 
				return;

			int idx = lstAttachments.IndexFromPoint(e.Location);
			if(idx == -1)
				return;

			AttachmentItem item = lstAttachments.GetItemValue(idx) as AttachmentItem;
			if(item == null)
				return;

			IMessageAttachment attachment = item.Attachment;
			if(attachment == null)
				return;
			OpenAttachmentFrm openAttachment = new OpenAttachmentFrm();
			openAttachment.AttachmentName=attachment.FileName;
			// OK opens the attachment from a temp file and Yes saves it; any other result does
			// nothing.
			switch(openAttachment.ShowDialog(this))
			{
				case DialogResult.OK:
					OpenAttachment(attachment);
					break;
				case DialogResult.Yes:
					SaveAttachment(attachment);
					break;
			}
			return;
		}

		private void htmlControl1_BeforeNavigate2(object sender, BeforeNavigate2EventArgs e)
		{
			if( e.url == null || string.Compare(e.url.ToString(), "about:blank", true)==0 )
			{
				// This is the initial navigate and should NOT be cancelled
				return;
			}
			e.Cancel=true;//Don't show pages in the webcontrol
			//Check if it is an html mail link
			if(e.url.StartsWith("mailto:", StringComparison.CurrentCultureIgnoreCase))
			{
				try
				{
					// 7 is the length of "mailto:", so the rest of the URL, including any query
					// part, becomes the single recipient. Failures while opening the editor are
					// swallowed.
					string address=e.url.Substring(7);
					UIMailMessageEditor VelnelinMessage=new UIMailMessageEditor(shell_, null, UIMailMessageEditor.Context.NewMessage);
					MessageRecipientCollection col=new MessageRecipientCollection();
					MessageRecipient rec=new MessageRecipient(address);
					col.Add(rec);
					VelnelinMessage.To =col;
					VelnelinMessage.Body="<html><body><div/></body></html>";
					VelnelinMessage.ShowInTaskbar=true;
					VelnelinMessage.Show(this);
				}
				catch
				{
				}	
			}
			else
			{
				ProcessStartInfo info=new ProcessStartInfo();
				info.ErrorDialog=false;
                string url_string = null;
                try
                {
					// Each literal %A0 sequence is replaced by a space before parsing; the
					// ArgumentException fallback keeps the raw URL.
					url_string = Regex.Replace(e.url.ToString(), @"%A0", " ");
				}
				catch(ArgumentException)
				{
					url_string = e.url.ToString();
				}

				Uri target;
				// Only absolute http, https and ftp URLs are launched; anything else is logged and
				// dropped.
				if (!Uri.TryCreate(url_string, UriKind.Absolute, out target) ||
					(target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
				{
					BugTracker.Logger.ErrorFormat("Navigation not opened: {0}", url_string);
					return;
				}

				info.FileName = url_string;
				info.UseShellExecute=true;
				info.WindowStyle=ProcessWindowStyle.Normal;
				try
				{
					// ErrorDialog is false, so a launch failure surfaces only as this logged
					// exception.
					Process.Start(info);
				}
				catch(Exception exc)
				{
					BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
				}
				
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the components container, which owns the attachment image list.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMessageView));
			this.attachmentImages = new System.Windows.Forms.ImageList(this.components);
			this.btnImages = new DevExpress.XtraEditors.SimpleButton();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.pnlMessage = new DevExpress.XtraEditors.PanelControl();
			this.pnlAttachments = new DevExpress.XtraEditors.PanelControl();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lstAttachments = new DevExpress.XtraEditors.ImageListBoxControl();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.htmlControl1 = new ExWebControl();
			((System.ComponentModel.ISupportInitialize)(this.pnlMessage)).BeginInit();
			this.pnlMessage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnlAttachments)).BeginInit();
			this.pnlAttachments.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lstAttachments)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.SuspendLayout();
			// 
			// attachmentImages
			// 
			this.attachmentImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("attachmentImages.ImageStream")));
			this.attachmentImages.TransparentColor = System.Drawing.Color.Transparent;
			this.attachmentImages.Images.SetKeyName(0, "About.bmp");
			// 
			// btnImages
			// 
			this.btnImages.AllowFocus = false;
			this.btnImages.Appearance.Options.UseTextOptions = true;
			this.btnImages.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.btnImages.Dock = System.Windows.Forms.DockStyle.Top;
			this.btnImages.ImageIndex = 0;
			this.btnImages.Location = new System.Drawing.Point(0, 0);
			this.btnImages.Name = "btnImages";
			this.btnImages.Size = new System.Drawing.Size(575, 22);
			this.btnImages.TabIndex = 5;
			this.btnImages.TabStop = false;
			this.btnImages.Text = "Velnelin have blocked the message images. Click here to download them.";
			this.btnImages.Visible = false;
			this.btnImages.Click += new System.EventHandler(this.btnImages_Click);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.RestoreDirectory = true;
			this.saveFileDialog1.Title = "Save Message";
			// 
			// pnlMessage
			// 
			this.pnlMessage.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pnlMessage.Controls.Add(this.htmlControl1);
			this.pnlMessage.Controls.Add(this.btnImages);
			this.pnlMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMessage.Location = new System.Drawing.Point(0, 25);
			this.pnlMessage.Name = "pnlMessage";
			this.pnlMessage.Size = new System.Drawing.Size(575, 405);
			this.pnlMessage.TabIndex = 8;
			this.pnlMessage.Text = "panelControl1";
			// 
			// pnlAttachments
			// 
			this.pnlAttachments.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pnlAttachments.Controls.Add(this.pictureBox1);
			this.pnlAttachments.Controls.Add(this.lstAttachments);
			this.pnlAttachments.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlAttachments.Location = new System.Drawing.Point(0, 0);
			this.pnlAttachments.Name = "pnlAttachments";
			this.pnlAttachments.Size = new System.Drawing.Size(575, 25);
			this.pnlAttachments.TabIndex = 9;
			this.pnlAttachments.Text = "panelControl1";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pictureBox1.Image = global::Velnelin.Application.UI.Controls.Properties.Resources.clip_16;
			this.pictureBox1.Location = new System.Drawing.Point(3, 3);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(20, 19);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// lstAttachments
			// 
			this.lstAttachments.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lstAttachments.Appearance.BackColor = System.Drawing.Color.White;
			this.lstAttachments.Appearance.Options.UseBackColor = true;
			this.lstAttachments.ImageList = this.attachmentImages;
			this.lstAttachments.Location = new System.Drawing.Point(29, 3);
			this.lstAttachments.MultiColumn = true;
			this.lstAttachments.Name = "lstAttachments";
			this.lstAttachments.Size = new System.Drawing.Size(543, 19);
			this.lstAttachments.TabIndex = 0;
			this.lstAttachments.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstAttachments_MouseDoubleClick);
			// 
			// panelControl1
			// 
			this.panelControl1.Location = new System.Drawing.Point(205, 390);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(302, 37);
			this.panelControl1.TabIndex = 9;
			this.panelControl1.Text = "panelControl1";
			// 
			// htmlControl1
			// 
			this.htmlControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.htmlControl1.FontName = null;
			this.htmlControl1.FontSize = 0;
			this.htmlControl1.HideSelection = true;
			this.htmlControl1.Location = new System.Drawing.Point(0, 22);
			this.htmlControl1.LocationUrl = "about:blank";
			this.htmlControl1.MinimumSize = new System.Drawing.Size(20, 20);
			this.htmlControl1.Name = "htmlControl1";
			this.htmlControl1.OffLine = false;
			this.htmlControl1.RegisterAsBrowser = false;
			this.htmlControl1.RegisterAsDropTarget = false;
			this.htmlControl1.RegisterForInternalDragDrop = true;
			this.htmlControl1.SelectedText = null;
			this.htmlControl1.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.htmlControl1.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.htmlControl1.SelectionLength = 0;
			this.htmlControl1.SelectionStart = 0;
			this.htmlControl1.SendSourceOnDocumentCompleteWBEx = false;
			this.htmlControl1.Silent = false;
			this.htmlControl1.Size = new System.Drawing.Size(575, 383);
			this.htmlControl1.TabIndex = 7;
			this.htmlControl1.TextSize = TextSizeWB.Medium;
			this.htmlControl1.WBDOCDOWNLOADCTLFLAG = 112;
			this.htmlControl1.WBDOCHOSTUIDBLCLK = DOCHOSTUIDBLCLK.DEFAULT;
			this.htmlControl1.WBDOCHOSTUIFLAG = 262276;
			this.htmlControl1.BeforeNavigate2 += new Velnelin.Application.UI.Controls.BeforeNavigate2EventHandler(this.htmlControl1_BeforeNavigate2);
			// 
			// UIMessageView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlMessage);
			this.Controls.Add(this.pnlAttachments);
			this.Name = "UIMessageView";
			this.Size = new System.Drawing.Size(575, 430);
			((System.ComponentModel.ISupportInitialize)(this.pnlMessage)).EndInit();
			this.pnlMessage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pnlAttachments)).EndInit();
			this.pnlAttachments.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lstAttachments)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
