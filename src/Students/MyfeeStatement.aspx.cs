/*
 * Shows the fee record of the signed-in student. The session's login name is used as the regdid to
 * join the student, class and fee payment tables, and the first matching row fills one label per
 * column. The lookup runs only on the first request; on postbacks the labels keep their values
 * through view state. Any failure inside the try, including a missing row, is swallowed, and the
 * labels keep their markup text.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace MiriTra.Students
{
    public partial class MyfeeStatement : System.Web.UI.Page
    {
        private string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This line runs on every request and sits outside the try. A session with no
            // loginname entry throws here instead of being swallowed.
            hddloginname.Value = Session["loginname"].ToString();
            try
            {
                if (!IsPostBack)
                {
                    using (SqlConnection con = new SqlConnection(CS))
                    {
                        // Because of the inner joins, a student with no class row or no fee
                        // payment row yields no result, the same as an unknown regdid.
                        using (SqlCommand cmd = new SqlCommand("SELECT tblclass.classname,tblstudent.studentname,tblstudent.regdid, tblfeepayment.firstinst,tblfeepayment.secondinst,tblfeepayment.thirdinst,tblfeepayment.fourthinst,tblfeepayment.date1,tblfeepayment.date2,tblfeepayment.date3,tblfeepayment.date4,tblfeepayment.coursefee,tblfeepayment.busfee,tblfeepayment.discount,tblfeepayment.totalfee,tblfeepayment.totalreceived,tblfeepayment.totalbalance,tblfeepayment.feestatus FROM tblstudent inner join tblclass on tblstudent.classid=tblclass.classid inner join tblfeepayment on tblstudent.studentid=tblfeepayment.studentid WHERE tblstudent.regdid = @regdid"))
                        {
                            // The hidden field was just filled from the session, so the regdid
                            // compared here is the login name.
                            cmd.Parameters.AddWithValue("@regdid", hddloginname.Value);
                            cmd.CommandType = CommandType.Text;
                            cmd.Connection = con;
                            con.Open();
                            using (SqlDataReader reader = cmd.ExecuteReader())
                            {
                                // The result of Read is not checked. With no rows, the first
                                // column access below throws, the empty catch takes the exception,
                                // and no label is filled. With several fee rows for the student,
                                // only the first in the reader's order is shown.
                                reader.Read();
                                lblname.Text = reader["studentname"].ToString();
                                lblclass.Text = reader["classname"].ToString();
                                lblfirstinst.Text = reader["firstinst"].ToString();
                                lblsecondinst.Text = reader["secondinst"].ToString();
                                lblthirdinst.Text = reader["thirdinst"].ToString();
                                lblfourthinst.Text = reader["fourthinst"].ToString();
                                // If these columns hold datetime values, ToString uses the server
                                // culture's default format, time part included.
                                lbldate1.Text = reader["date1"].ToString();
                                lbldate2.Text = reader["date2"].ToString();
                                lbldate3.Text = reader["date3"].ToString();
                                lbldate4.Text = reader["date4"].ToString();
                                // Amounts are copied as stored. Discount, totals and balance are
                                // read from the table, not computed here.
                                lblcoursefee.Text = reader["coursefee"].ToString();
                                lblbusfee.Text = reader["busfee"].ToString();
                                lbldiscount.Text = reader["discount"].ToString();
                                lbltotalfee.Text = reader["totalfee"].ToString();
                                lbltotalreceived.Text = reader["totalreceived"].ToString();
                                lbltotalbalance.Text = reader["totalbalance"].ToString();
                                lblfeestatus.Text = reader["feestatus"].ToString();
                            }
                            // The using blocks would close the connection anyway. This explicit
                            // Close is skipped when a read above throws.
                            con.Close();
                        }
                    }
                }
            }
            catch
            {

            }
        }

        protected System.Web.UI.WebControls.HiddenField hddloginname;

        protected System.Web.UI.WebControls.Label Label29;

        protected System.Web.UI.WebControls.Label lblname;

        protected System.Web.UI.WebControls.Label Label31;

        protected System.Web.UI.WebControls.Label lblclass;

        protected System.Web.UI.WebControls.Label Label3;

        protected System.Web.UI.WebControls.Label lblfirstinst;

        protected System.Web.UI.WebControls.Label Label2;

        protected System.Web.UI.WebControls.Label lblsecondinst;

        protected System.Web.UI.WebControls.Label Label4;

        protected System.Web.UI.WebControls.Label lblthirdinst;

        protected System.Web.UI.WebControls.Label Label6;

        protected System.Web.UI.WebControls.Label lblfourthinst;

        protected System.Web.UI.WebControls.Label Label1;

        protected System.Web.UI.WebControls.Label lbldate1;

        protected System.Web.UI.WebControls.Label Label7;

        protected System.Web.UI.WebControls.Label lbldate2;

        protected System.Web.UI.WebControls.Label lbl;

        protected System.Web.UI.WebControls.Label lbldate3;

        protected System.Web.UI.WebControls.Label Label11;

        protected System.Web.UI.WebControls.Label lbldate4;

        protected System.Web.UI.WebControls.Label Label13;

        protected System.Web.UI.WebControls.Label lblcoursefee;

        protected System.Web.UI.WebControls.Label Label15;

        protected System.Web.UI.WebControls.Label lblbusfee;

        protected System.Web.UI.WebControls.Label Label17;

        protected System.Web.UI.WebControls.Label lbldiscount;

        protected System.Web.UI.WebControls.Label Label19;

        protected System.Web.UI.WebControls.Label lbltotalfee;

        protected System.Web.UI.WebControls.Label Label21;

        protected System.Web.UI.WebControls.Label lbltotalreceived;

        protected System.Web.UI.WebControls.Label Label23;

        protected System.Web.UI.WebControls.Label lbltotalbalance;

        protected System.Web.UI.WebControls.Label Label25;

        protected System.Web.UI.WebControls.Label lblfeestatus;

        protected System.Web.UI.WebControls.Label Label27;

        protected System.Web.UI.WebControls.Label Label28;
    }
}
