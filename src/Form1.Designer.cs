#pragma warning disable
namespace MongoDB1
{
    partial class Form1
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.btInsertFlats = new System.Windows.Forms.Button();
            this.tbOUT = new System.Windows.Forms.TextBox();
            this.btMakeSession = new System.Windows.Forms.Button();
            this.btInsertDoc = new System.Windows.Forms.Button();
            this.tbConString = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.tbNewDb = new System.Windows.Forms.TextBox();
            this.btCreateDB = new System.Windows.Forms.Button();
            this.btDropDb = new System.Windows.Forms.Button();
            this.btOpenDb = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbListBD = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.tbNewColl = new System.Windows.Forms.TextBox();
            this.btMakeColl = new System.Windows.Forms.Button();
            this.btDropColl = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.cbListColl = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btCreateDoc = new System.Windows.Forms.Button();
            this.btDeleteDoc = new System.Windows.Forms.Button();
            this.btReadDoc = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btClear = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btInsertFlats
            // 
            this.btInsertFlats.Location = new System.Drawing.Point(492, 509);
            this.btInsertFlats.Name = "btInsertFlats";
            this.btInsertFlats.Size = new System.Drawing.Size(131, 23);
            this.btInsertFlats.TabIndex = 0;
            this.btInsertFlats.Text = "Insert";
            this.btInsertFlats.UseVisualStyleBackColor = true;
            this.btInsertFlats.Click += new System.EventHandler(this.btInsertFlats_Click);
            // 
            // tbOUT
            // 
            this.tbOUT.Location = new System.Drawing.Point(370, 13);
            this.tbOUT.Multiline = true;
            this.tbOUT.Name = "tbOUT";
            this.tbOUT.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbOUT.Size = new System.Drawing.Size(601, 447);
            this.tbOUT.TabIndex = 1;
            // 
            // btMakeSession
            // 
            this.btMakeSession.Location = new System.Drawing.Point(233, 29);
            this.btMakeSession.Name = "btMakeSession";
            this.btMakeSession.Size = new System.Drawing.Size(131, 32);
            this.btMakeSession.TabIndex = 2;
            this.btMakeSession.Text = "Создать сесиию";
            this.btMakeSession.UseVisualStyleBackColor = true;
            this.btMakeSession.Click += new System.EventHandler(this.btMakeSession_Click);
            // 
            // btInsertDoc
            // 
            this.btInsertDoc.Location = new System.Drawing.Point(188, 33);
            this.btInsertDoc.Name = "btInsertDoc";
            this.btInsertDoc.Size = new System.Drawing.Size(159, 23);
            this.btInsertDoc.TabIndex = 6;
            this.btInsertDoc.Text = "Вставить документ";
            this.btInsertDoc.UseVisualStyleBackColor = true;
            this.btInsertDoc.Click += new System.EventHandler(this.btInsertDoc_Click);
            // 
            // tbConString
            // 
            this.tbConString.Location = new System.Drawing.Point(12, 33);
            this.tbConString.Name = "tbConString";
            this.tbConString.Size = new System.Drawing.Size(215, 22);
            this.tbConString.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(218, 17);
            this.label2.TabIndex = 10;
            this.label2.Text = "Строка соединения с Сервером";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.tbNewDb);
            this.panel1.Controls.Add(this.btCreateDB);
            this.panel1.Controls.Add(this.btDropDb);
            this.panel1.Controls.Add(this.btOpenDb);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cbListBD);
            this.panel1.Enabled = false;
            this.panel1.Location = new System.Drawing.Point(12, 67);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(354, 109);
            this.panel1.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(102, 17);
            this.label3.TabIndex = 19;
            this.label3.Text = "Имя новой БД";
            // 
            // tbNewDb
            // 
            this.tbNewDb.Location = new System.Drawing.Point(12, 23);
            this.tbNewDb.Name = "tbNewDb";
            this.tbNewDb.Size = new System.Drawing.Size(109, 22);
            this.tbNewDb.TabIndex = 18;
            this.tbNewDb.Text = "mytest";
            // 
            // btCreateDB
            // 
            this.btCreateDB.Location = new System.Drawing.Point(186, 12);
            this.btCreateDB.Name = "btCreateDB";
            this.btCreateDB.Size = new System.Drawing.Size(163, 25);
            this.btCreateDB.TabIndex = 17;
            this.btCreateDB.Text = "Создать БД";
            this.btCreateDB.UseVisualStyleBackColor = true;
            this.btCreateDB.Click += new System.EventHandler(this.btCreateDB_Click);
            // 
            // btDropDb
            // 
            this.btDropDb.Location = new System.Drawing.Point(186, 70);
            this.btDropDb.Name = "btDropDb";
            this.btDropDb.Size = new System.Drawing.Size(163, 25);
            this.btDropDb.TabIndex = 16;
            this.btDropDb.Text = "Удалить БД";
            this.btDropDb.UseVisualStyleBackColor = true;
            this.btDropDb.Click += new System.EventHandler(this.btDropDb_Click);
            // 
            // btOpenDb
            // 
            this.btOpenDb.Location = new System.Drawing.Point(186, 40);
            this.btOpenDb.Name = "btOpenDb";
            this.btOpenDb.Size = new System.Drawing.Size(163, 24);
            this.btOpenDb.TabIndex = 15;
            this.btOpenDb.Text = "Открыть БД";
            this.btOpenDb.UseVisualStyleBackColor = true;
            this.btOpenDb.Click += new System.EventHandler(this.btOpenDb_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 17);
            this.label1.TabIndex = 14;
            this.label1.Text = "Список БД";
            // 
            // cbListBD
            // 
            this.cbListBD.FormattingEnabled = true;
            this.cbListBD.Location = new System.Drawing.Point(12, 72);
            this.cbListBD.Name = "cbListBD";
            this.cbListBD.Size = new System.Drawing.Size(109, 24);
            this.cbListBD.TabIndex = 13;
            this.cbListBD.SelectedIndexChanged += new System.EventHandler(this.cbListBD_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.tbNewColl);
            this.panel2.Controls.Add(this.btMakeColl);
            this.panel2.Controls.Add(this.btDropColl);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.cbListColl);
            this.panel2.Enabled = false;
            this.panel2.Location = new System.Drawing.Point(10, 182);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(354, 109);
            this.panel2.TabIndex = 21;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(123, 17);
            this.label4.TabIndex = 19;
            this.label4.Text = "Новая коллекция";
            // 
            // tbNewColl
            // 
            this.tbNewColl.Location = new System.Drawing.Point(14, 23);
            this.tbNewColl.Name = "tbNewColl";
            this.tbNewColl.Size = new System.Drawing.Size(109, 22);
            this.tbNewColl.TabIndex = 18;
            this.tbNewColl.Text = "mycollection";
            // 
            // btMakeColl
            // 
            this.btMakeColl.Location = new System.Drawing.Point(188, 12);
            this.btMakeColl.Name = "btMakeColl";
            this.btMakeColl.Size = new System.Drawing.Size(161, 25);
            this.btMakeColl.TabIndex = 17;
            this.btMakeColl.Text = "Создать коллекцию";
            this.btMakeColl.UseVisualStyleBackColor = true;
            this.btMakeColl.Click += new System.EventHandler(this.btMakeColl_Click);
            // 
            // btDropColl
            // 
            this.btDropColl.Location = new System.Drawing.Point(188, 72);
            this.btDropColl.Name = "btDropColl";
            this.btDropColl.Size = new System.Drawing.Size(161, 25);
            this.btDropColl.TabIndex = 16;
            this.btDropColl.Text = "Удалить коллекцию";
            this.btDropColl.UseVisualStyleBackColor = true;
            this.btDropColl.Click += new System.EventHandler(this.btDropColl_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(129, 17);
            this.label5.TabIndex = 14;
            this.label5.Text = "Список коллекций";
            // 
            // cbListColl
            // 
            this.cbListColl.FormattingEnabled = true;
            this.cbListColl.Location = new System.Drawing.Point(14, 72);
            this.cbListColl.Name = "cbListColl";
            this.cbListColl.Size = new System.Drawing.Size(109, 24);
            this.cbListColl.TabIndex = 13;
            this.cbListColl.SelectedIndexChanged += new System.EventHandler(this.cbListColl_SelectedIndexChanged);
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.btCreateDoc);
            this.panel3.Controls.Add(this.btDeleteDoc);
            this.panel3.Controls.Add(this.btReadDoc);
            this.panel3.Controls.Add(this.btInsertDoc);
            this.panel3.Enabled = false;
            this.panel3.Location = new System.Drawing.Point(12, 313);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(354, 152);
            this.panel3.TabIndex = 22;
            // 
            // btCreateDoc
            // 
            this.btCreateDoc.Location = new System.Drawing.Point(186, 68);
            this.btCreateDoc.Name = "btCreateDoc";
            this.btCreateDoc.Size = new System.Drawing.Size(161, 25);
            this.btCreateDoc.TabIndex = 17;
            this.btCreateDoc.Text = "Добавить документы";
            this.btCreateDoc.UseVisualStyleBackColor = true;
            this.btCreateDoc.Click += new System.EventHandler(this.btCreateDoc_Click);
            // 
            // btDeleteDoc
            // 
            this.btDeleteDoc.Location = new System.Drawing.Point(186, 109);
            this.btDeleteDoc.Name = "btDeleteDoc";
            this.btDeleteDoc.Size = new System.Drawing.Size(161, 25);
            this.btDeleteDoc.TabIndex = 16;
            this.btDeleteDoc.Text = "Удалить документ";
            this.btDeleteDoc.UseVisualStyleBackColor = true;
            this.btDeleteDoc.Click += new System.EventHandler(this.btDeleteDoc_Click);
            // 
            // btReadDoc
            // 
            this.btReadDoc.Location = new System.Drawing.Point(186, 3);
            this.btReadDoc.Name = "btReadDoc";
            this.btReadDoc.Size = new System.Drawing.Size(161, 24);
            this.btReadDoc.TabIndex = 15;
            this.btReadDoc.Text = "Читать документы";
            this.btReadDoc.UseVisualStyleBackColor = true;
            this.btReadDoc.Click += new System.EventHandler(this.btReadDoc_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // btClear
            // 
            this.btClear.Location = new System.Drawing.Point(722, 509);
            this.btClear.Name = "btClear";
            this.btClear.Size = new System.Drawing.Size(85, 23);
            this.btClear.TabIndex = 23;
            this.btClear.Text = "Очистить";
            this.btClear.UseVisualStyleBackColor = true;
            this.btClear.Click += new System.EventHandler(this.btClear_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(983, 544);
            this.Controls.Add(this.btClear);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbConString);
            this.Controls.Add(this.btMakeSession);
            this.Controls.Add(this.tbOUT);
            this.Controls.Add(this.btInsertFlats);
            this.Name = "Form1";
            this.Text = "MongoDB : Начала";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btInsertFlats;
        private System.Windows.Forms.TextBox tbOUT;
        private System.Windows.Forms.Button btMakeSession;
        private System.Windows.Forms.Button btInsertDoc;
        private System.Windows.Forms.TextBox tbConString;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbNewDb;
        private System.Windows.Forms.Button btCreateDB;
        private System.Windows.Forms.Button btDropDb;
        private System.Windows.Forms.Button btOpenDb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbListBD;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbNewColl;
        private System.Windows.Forms.Button btMakeColl;
        private System.Windows.Forms.Button btDropColl;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbListColl;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btCreateDoc;
        private System.Windows.Forms.Button btDeleteDoc;
        private System.Windows.Forms.Button btReadDoc;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button btClear;
    }
}
