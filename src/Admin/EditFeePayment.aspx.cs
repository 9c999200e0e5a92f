/*
 * Edits the instalment record of one fee payment, chosen by the FPId query value. On first load
 * the joined payment, student and class row fills the form, then the student's photo is found
 * through the student id just loaded. The instalment TextChanged handlers recompute total received
 * and balance. Update recomputes the status label from the balance and writes instalments, dates,
 * totals and status back. All database work goes through the one connection held in a field.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using System.Drawing;

namespace MiriTra.Admin
{
    public class EditFeePayment : System.Web.UI.Page
    {
        DataTable dt = new DataTable();
        /// <summary>
        /// Shared by BindControlvalues, GetImage and btnUpdate_Click; SqlDataAdapter.Fill opens a
        /// closed connection and closes it again, so GetImage works without opening it.
        /// </summary>
        SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ToString());
        private int feepaymentid;
        protected TextBox txtstudentid;
        protected TextBox txtclass;
        protected TextBox txtname;
        protected System.Web.UI.WebControls.Image img_binary;
        protected TextBox inst1;
        protected TextBox inst2;
        protected TextBox inst3;
        protected TextBox inst4;
        protected TextBox txtdate1;
        protected TextBox txtdate2;
        protected TextBox txtdate3;
        protected TextBox txtdate4;
        protected TextBox txtcoursefee;
        protected TextBox txtbusroutefee;
        protected TextBox txtdiscountfee;
        protected TextBox txttotalfee;
        protected TextBox txtReceivedfee;
        protected TextBox txtbalancefee;
        protected Label lblfeestatus;
        protected Button btnClear;
        protected Button btnUpdate;
        protected Button Button3;
        protected Button btncancel;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Parsed on every request, postbacks included, because the field is not kept between
            // requests and btnUpdate_Click needs it; a missing FPId makes ToString throw and a
            // non-number makes Convert throw.
            feepaymentid = Convert.ToInt32(Request.QueryString["FPId"].ToString());
            if (!Page.IsPostBack)
            {
                BindControlvalues();
                GetImage();
            }
        }

        /// <summary>
        /// Reads the payment row by column position: 1 student id, 2 name, 4 class name, 5 to 8
        /// course, bus, discount and total fee, 9 to 16 each instalment followed by its date, 17
        /// received, 18 balance, 19 status. The label is then passed through ShowFeeStatus so its
        /// text and colours follow the loaded balance.
        /// </summary>
        private void BindControlvalues()
        {
            con.Open();
            SqlCommand cmd = new SqlCommand("SELECT tblfeepayment.FPId,tblStudent.studentid,tblStudent.studentname,tblClass.classid,tblClass.ClassName,tblfeepayment.coursefee,tblfeepayment.busfee,tblfeepayment.discount,tblfeepayment.totalfee,tblfeepayment.firstinst,tblfeepayment.date1,tblfeepayment.secondinst,tblfeepayment.date2,tblfeepayment.thirdinst,tblfeepayment.date3,tblfeepayment.fourthinst,tblfeepayment.date4,tblfeepayment.totalreceived,tblfeepayment.totalbalance,tblfeepayment.feestatus, tblstudent.photo from tblFeePayment INNER JOIN tblStudent ON tblfeepayment.StudentID=tblStudent.StudentID INNER JOIN tblClass ON tblFeePayment.ClassID=tblClass.ClassID where FPid=" + feepaymentid, con);
            SqlDataAdapter sda = new SqlDataAdapter(cmd);
            // Closing before Fill does no harm, since Fill reopens the connection for the query;
            // an FPId with no row makes Rows[0] throw.
            con.Close();
            DataSet ds = new DataSet();
            sda.Fill(ds);
            txtstudentid.Text = ds.Tables[0].Rows[0][1].ToString();
            txtname.Text = ds.Tables[0].Rows[0][2].ToString();
            txtclass.Text = ds.Tables[0].Rows[0][4].ToString();
            txtcoursefee.Text = ds.Tables[0].Rows[0][5].ToString();
            txtbusroutefee.Text = ds.Tables[0].Rows[0][6].ToString();
            txtdiscountfee.Text = ds.Tables[0].Rows[0][7].ToString();
            txttotalfee.Text = ds.Tables[0].Rows[0][8].ToString();
            inst1.Text = ds.Tables[0].Rows[0][9].ToString();
            txtdate1.Text = ds.Tables[0].Rows[0][10].ToString();
            inst2.Text = ds.Tables[0].Rows[0][11].ToString();
            txtdate2.Text = ds.Tables[0].Rows[0][12].ToString();
            inst3.Text = ds.Tables[0].Rows[0][13].ToString();
            txtdate3.Text = ds.Tables[0].Rows[0][14].ToString();
            inst4.Text = ds.Tables[0].Rows[0][15].ToString();
            txtdate4.Text = ds.Tables[0].Rows[0][16].ToString();
            txtReceivedfee.Text = ds.Tables[0].Rows[0][17].ToString();
            txtbalancefee.Text = ds.Tables[0].Rows[0][18].ToString();
            lblfeestatus.Text = ds.Tables[0].Rows[0][19].ToString();
            ShowFeeStatus();

        }
        /// <summary>
        /// Must run after BindControlvalues, which fills the txtstudentid box used as the lookup
        /// key.
        /// </summary>
        private void GetImage()
        {
            SqlCommand cmdImage = new SqlCommand("Select * from tblStudent where studentid=@studentid", con);
            cmdImage.Parameters.AddWithValue("@studentid", this.txtstudentid.Text);
            cmdImage.CommandType = CommandType.Text;
            SqlDataAdapter sda = new SqlDataAdapter(cmdImage);
            DataTable dt = new DataTable();
            sda.Fill(dt);
            // A student with no stored photo gets no picture.
            if (dt.Rows.Count > 0 && dt.Rows[0]["photo"] != DBNull.Value)
            {
                img_binary.Visible = true;
                byte[] bytes = (byte[])dt.Rows[0]["photo"];
                string base64String = Convert.ToBase64String(bytes, 0, bytes.Length);
                // The photo bytes are embedded as a base64 data URI labelled image/png, so the
                // browser makes no separate image request.
                img_binary.ImageUrl = "data:image/png;base64," + base64String;
            }
        }
        private void CalculateSumReceived()
        {
            // A blank instalment counts as 0, e.g. 5000, blank, 3000, blank gives 8000;
            // non-numeric text makes Convert.ToInt32 throw.
            int sum1 = Convert.ToInt32(inst1.Text.Trim() != string.Empty ? inst1.Text.Trim() : "0");
            int sum2 = Convert.ToInt32(inst2.Text.Trim() != string.Empty ? inst2.Text.Trim() : "0");
            int sum3 = Convert.ToInt32(inst3.Text.Trim() != string.Empty ? inst3.Text.Trim() : "0");
            int sum4 = Convert.ToInt32(inst4.Text.Trim() != string.Empty ? inst4.Text.Trim() : "0");
            txtReceivedfee.Text = (sum1 + sum2 + sum3 + sum4).ToString();
        }
   
        /// <summary>
        /// Balance is total minus received, e.g. 20000 - 8000 = 12000; it reads txtReceivedfee, so
        /// CalculateSumReceived must run first, as each handler does.
        /// </summary>
        private void CalculateBalanceFee()
        {
            int totalbalance = Convert.ToInt32(txttotalfee.Text) - Convert.ToInt32(txtReceivedfee.Text);
            txtbalancefee.Text = totalbalance.ToString();
        }
      /// <summary>
      /// All four instalment handlers run the same two steps in the same order, so changing any box
      /// refreshes both received and balance.
      /// </summary>
      protected void inst1_TextChanged(object sender, EventArgs e)
        {
            CalculateSumReceived();
            CalculateBalanceFee();
        }
        protected void txtSecondinstallment_TextChanged(object sender, EventArgs e)
        {
            CalculateSumReceived();
            CalculateBalanceFee();
        }
        protected void txtThirdinstallment_TextChanged(object sender, EventArgs e)
        {
            CalculateSumReceived();
            CalculateBalanceFee();
        }
        protected void txtFourthinstallment_TextChanged(object sender, EventArgs e)
        {
            CalculateSumReceived();
            CalculateBalanceFee();
        }

        protected void btncancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("FeepaymentRecord.aspx");

        }
        /// <summary>
        /// Saves instalments, totals and the status worked out again from the balance, for the
        /// payment named by FPId.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // Received and balance are not recalculated here; they are saved as the load or the
            // last TextChanged handler left them.
            ShowFeeStatus();
            con.Open();
            SqlCommand cmd = new SqlCommand("update tblfeepayment Set firstinst=@firstinst,date1=@date1,secondinst=@secondinst,date2=@date2,thirdinst=@thirdinst,date3=@date3,fourthinst=@fourthinst,date4=@date4,totalreceived=@totalreceived,totalbalance=@totalbalance,feestatus=@feestatus where FPId=@FPId", con);
            cmd.Parameters.AddWithValue("@FPId", feepaymentid);
            cmd.Parameters.AddWithValue("@firstinst", inst1.Text);
            cmd.Parameters.AddWithValue("@date1", txtdate1.Text);
            cmd.Parameters.AddWithValue("@secondinst", inst2.Text);
            cmd.Parameters.AddWithValue("@date2", txtdate2.Text);
            cmd.Parameters.AddWithValue("@thirdinst", inst3.Text);
            cmd.Parameters.AddWithValue("@date3", txtdate3.Text);
            cmd.Parameters.AddWithValue("@fourthinst", inst4.Text);
            cmd.Parameters.AddWithValue("@date4", txtdate4.Text);
            cmd.Parameters.AddWithValue("@totalreceived", txtReceivedfee.Text);
            cmd.Parameters.AddWithValue("@totalbalance", txtbalancefee.Text);
            cmd.Parameters.AddWithValue("@feestatus", lblfeestatus.Text);
           
            int result = cmd.ExecuteNonQuery();
            con.Close();
            // The success alert appears when the payment row was changed.
            if (result == 1)
            {
                
                // The name is encoded as a JavaScript string before going into the Showalert call,
                // a function the page's own script must define.
                ClientScript.RegisterStartupScript(GetType(), "ShowSuccess", "javascript:Showalert('" + HttpUtility.JavaScriptStringEncode(txtname.Text) + "')", true);
                
            }
        }
        /// <summary>
        /// Pending when the balance is non-zero and no more than the total, e.g. 12000 of 20000, or
        /// -500; Complete when it is exactly 0. A balance above the total, e.g. 21000 of 20000,
        /// matches neither branch and leaves the label's text and colours as they were.
        /// </summary>
        private void ShowFeeStatus()
        {
            if (Convert.ToInt32(txtbalancefee.Text) != 0 && Convert.ToInt32(txtbalancefee.Text) <= Convert.ToInt32(txttotalfee.Text))
            {
                this.lblfeestatus.Text = "Pending";
                this.lblfeestatus.BackColor = Color.Red;
                this.lblfeestatus.ForeColor = Color.White;
            }
            else if (Convert.ToInt32(txtbalancefee.Text) == 0)
            {
                this.lblfeestatus.Text = "Complete";
                this.lblfeestatus.BackColor = Color.Green;
                this.lblfeestatus.ForeColor = Color.White;
            }
        }
    }
}
