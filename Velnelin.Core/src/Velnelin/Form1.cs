/*
 * Holds a container of IP*Works! MIME, encoding and S/MIME components on a form without visible
 * controls; disposing the form disposes the container and the components it owns.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velnelin {
    public class Form1 : Form {
        public Form1() {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing ) {
            // Only an explicit dispose frees the container; a finalizer pass skips managed
            // objects.
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }      
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.mime2 = new nsoftware.IPWorks.Mime( this.components );
            this.netcode2 = new nsoftware.IPWorks.Netcode( this.components );
            this.smime1 = new nsoftware.IPWorksSMIME.Smime( this.components );
            this.SuspendLayout();
            // 
            // mime2
            // 
            this.mime2.About = "";
            this.mime2.Message = "";
            this.mime2.MessageB = new byte[] {};
            // 
            // netcode2
            // 
            this.netcode2.About = "";
            this.netcode2.DecodedData = "";
            this.netcode2.DecodedDataB = new byte[] {};
            this.netcode2.EncodedData = "";
            this.netcode2.EncodedDataB = new byte[] {};
            this.netcode2.Format = nsoftware.IPWorks.NetcodeFormats.fmtUUEncode;
            // 
            // smime1
            // 
            this.smime1.About = "";
            this.smime1.CertStore = "MY";
            this.smime1.CertStoreB = new byte[] {
        ((byte)(77)),
        ((byte)(89))};
            this.smime1.CertStoreType = nsoftware.IPWorksSMIME.SmimeCertStoreTypes.cstUser;
            this.smime1.EncryptingAlgorithm = "1.2.840.113549.3.7";
            this.smime1.InvokeThrough = null;
            this.smime1.Message = "";
            this.smime1.MessageB = new byte[] {};
            this.smime1.SigningAlgorithm = "1.3.14.3.2.26";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
        }

        #endregion
        
        /// <summary>
        /// Passed to each component's constructor, which ties their disposal to it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private nsoftware.IPWorks.Mime mime2;
        private nsoftware.IPWorks.Netcode netcode2;
        private nsoftware.IPWorksSMIME.Smime smime1;
    }
}
