/*
 * Manages fee plans per class and session. An entry form adds or edits a fee name and amount for a
 * class, and a grid lists plans joined with their class names. On first load the grid, the
 * active-session list and both class lists are filled. Submit checks for a same-named fee in the
 * class before inserting, the grid's View button copies a row into the form and swaps Submit for
 * Update, and a Delete command removes a row by id. After each write the form is reset and the
 * grid is rebound, while paging and the ddlclass filter rebind through
 * ddlclass_SelectedIndexChanged.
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
    public class ClasswiseFeePlan : System.Web.UI.Page
    {
        /// <summary>
        /// Every data method opens its own short-lived connection from this string inside a using
        /// block.
        /// </summary>
        string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        private int feeplanid;
        protected DropDownList ddlsession;
        protected TextBox txtfeeplanid;
        protected DropDownList ddlclassname;
        protected TextBox txtfeename;
        protected TextBox txtfeeamount;
        protected Label lblmessage;
        protected Button btnnew;
        protected Button btnsubmit;
        protected Button btnupdate;
        protected DropDownList ddlclass;
        protected GridView gvfeeplan;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Lists are bound only on the first request, so a postback keeps the user's selections
            // instead of rebinding and resetting them.
            if (!Page.IsPostBack)
            {
                Bindgridview();
                Bind_Active_Session();
                BindClass();
            }
        }
        /// <summary>
        /// Fills ddlsession only with rows whose status is Active, showing Session and posting
        /// sessionID; with no active row the list is left unbound.
        /// </summary>
        private void Bind_Active_Session()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                string selectSQL = "select * from tblsession where status='Active'";
                SqlCommand cmd = new SqlCommand(selectSQL, con);
                con.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    ddlsession.DataSource = dt;
                    ddlsession.DataTextField = "Session";
                    ddlsession.DataValueField = "sessionID";
                    ddlsession.DataBind();
                }
            }
        }
        /// <summary>
        /// Binds the same class table to two lists: ddlclassname for the entry form and ddlclass
        /// for filtering the grid. Each gets a "---Select Class---" item at index 0 with value 0,
        /// which reset code returns to through SelectedIndex = 0 and which the filter treats as all
        /// classes.
        /// </summary>
        private void BindClass()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                string selectSQL = "select * from tblClass";
                SqlCommand cmd = new SqlCommand(selectSQL, con);
                con.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    ddlclassname.DataSource = dt;
                    ddlclassname.DataTextField = "ClassName";
                    ddlclassname.DataValueField = "ClassID";
                    ddlclassname.DataBind();
                    ddlclassname.Items.Insert(0, new ListItem("---Select Class---", "0"));
                    ddlclass.DataSource = dt;
                    ddlclass.DataTextField = "ClassName";
                    ddlclass.DataValueField = "ClassID";
                    ddlclass.DataBind();
                    ddlclass.Items.Insert(0, new ListItem("---Select Class---", "0"));
                }
            }
        }
        /// <summary>
        /// Loads fee plans of every class with no filter, so any caller that rebinds after a write
        /// shows all classes. The inner join drops any plan whose classid has no tblclass row. The
        /// column order here is what View reads by cell position.
        /// </summary>
        private void Bindgridview()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand("select tblfeeplan.feeplanid,tblfeeplan.classid,tblclass.classname,tblfeeplan.sessionid,tblfeeplan.feename,tblfeeplan.feeamount from tblclass inner join tblfeeplan on tblclass.classid=tblfeeplan.classid", con))
                {
                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        DataTable dt=new DataTable();
                        sda.Fill(dt);
                        gvfeeplan.DataSource = dt;
                        gvfeeplan.DataBind();
                    }
                }
            }
        }

        protected void btnsubmit_Click(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                // The duplicate check uses class and fee name only, so the same fee name for the
                // same class is rejected even under another session.
                SqlCommand cmd = new SqlCommand("SELECT * FROM tblfeeplan WHERE classid=@classid and feename=@feename", con);
                cmd.Parameters.AddWithValue("@classid", ddlclassname.SelectedItem.Value);
                cmd.Parameters.AddWithValue("@feename", txtfeename.Text);
                con.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                if (dr.HasRows)
                {
                    lblmessage.Text = "Fee Name already exists !!!";
                    lblmessage.ForeColor = Color.Red;
                    con.Close();
                }
                else
                {
                    // The open reader from the check still holds the connection, so it is closed
                    // and reopened before the insert runs on it.
                    con.Close();
                    con.Open();
                    cmd = new SqlCommand("insert into tblfeeplan (classid,sessionid,feename,feeamount) Values(@classid,@sessionid,@feename,@feeamount)", con);
                    cmd.Parameters.AddWithValue("@classid", ddlclassname.SelectedItem.Value);
                    cmd.Parameters.AddWithValue("@sessionid", ddlsession.SelectedItem.Value);
                    cmd.Parameters.AddWithValue("@feename", txtfeename.Text);
                    cmd.Parameters.AddWithValue("@feeamount", txtfeeamount.Text);
                    cmd.ExecuteNonQuery();
                    con.Close();
                    string message = "Your details have been saved successfully.";
                    // The message goes inside a single-quoted JavaScript string in a window.onload
                    // handler, so it must not contain an unescaped quote.
                    string script = "window.onload = function(){ alert('";
                    script += message;
                    script += "')};";
                    ClientScript.RegisterStartupScript(this.GetType(), "SuccessMessage", script, true);
                    ddlclassname.SelectedIndex = 0;
                    txtfeename.Text = string.Empty;
                    txtfeeamount.Text = string.Empty;
                    Bindgridview();
                }
            }
        }
       

        protected void gvfeeplan_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The row's CommandArgument carries the feeplanid to delete; a non-numeric argument
            // makes Convert.ToInt32 throw.
            if (e.CommandName == "Delete")
            {
                int feeplanid = Convert.ToInt32(e.CommandArgument);
                ViewState["feeplanid"] = feeplanid;
                using (SqlConnection con = new SqlConnection(CS))
                {
                    SqlCommand cmd = new SqlCommand("Delete from tblfeeplan where feeplanid=@Id", con);
                    cmd.Parameters.AddWithValue("@Id", feeplanid);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    Bindgridview();
                    ddlclassname.SelectedIndex = 0;
                    txtfeename.Text = string.Empty;
                    txtfeeamount.Text = string.Empty;
                }
            // The block calls swal, so the page must load that alert library before this script
            // runs.
            ClientScript.RegisterClientScriptBlock(this.GetType(), "K", "swal('Deleted!', 'Record is deleted', 'success')", true);
           }
        }

        /// <summary>
        /// The grid is rebound after the page index changes so the new page shows current rows,
        /// still filtered by the class chosen in ddlclass.
        /// </summary>
        protected void OnPaging(object sender, GridViewPageEventArgs e)
        {
            gvfeeplan.PageIndex = e.NewPageIndex;
            ddlclass_SelectedIndexChanged(sender, e);
        }
        /// <summary>
        /// The clicked button's NamingContainer is its GridViewRow, whose cells are read by
        /// position: 0 feeplanid, 1 classid, 3 sessionid, 4 fee name, 5 amount, with cell 2 (class
        /// name) skipped. Setting a DropDownList's Text selects the item with that value. The id
        /// placed in txtfeeplanid is what btnupdate_Click later updates.
        /// </summary>
        protected void View(object sender, EventArgs e)
        {
            Button edit = sender as Button;
            GridViewRow row = edit.NamingContainer as GridViewRow;
            txtfeeplanid.Text = row.Cells[0].Text;
            ddlclassname.Text = row.Cells[1].Text;
            ddlsession.Text = row.Cells[3].Text;
            txtfeename.Text = row.Cells[4].Text;
            txtfeeamount.Text = row.Cells[5].Text;
             btnsubmit.Visible = false;
             btnupdate.Visible = true;
        }
        /// <summary>
        /// Loads one plan by the feeplanid field and fills the form from columns 1 to 4 of the
        /// first row by position; Fill reopens the closed connection itself, and an id with no row
        /// makes Rows[0] throw.
        /// </summary>
        private void BindControlvalues()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand("select * from tblfeeplan where feeplanid=" + feeplanid, con);
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                con.Close();
                DataSet ds = new DataSet();
                sda.Fill(ds);
                ddlclassname.Text = ds.Tables[0].Rows[0][1].ToString();
                ddlsession.Text = ds.Tables[0].Rows[0][2].ToString();
                txtfeename.Text = ds.Tables[0].Rows[0][3].ToString();
                txtfeeamount.Text = ds.Tables[0].Rows[0][4].ToString();
               
            }
        }

        /// <summary>
        /// A Delete command also raises RowDeleting, which a GridView bound without a data source
        /// control requires to be handled; the delete itself runs in gvfeeplan_RowCommand.
        /// </summary>
        protected void gvfeeplan_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
     
           
        }

        /// <summary>
        /// Writes class, fee name and amount to the row whose id View put in txtfeeplanid;
        /// sessionid is not changed. The form then returns to add mode, with Submit shown and
        /// Update hidden, and the grid is rebound.
        /// </summary>
        protected void btnupdate_Click(object sender, EventArgs e)
        {
           
            using (SqlConnection con = new SqlConnection(CS))
            {   
                con.Open();
                SqlCommand cmd = new SqlCommand("UPDATE tblfeeplan SET classid = @classid, feename = @feename,feeamount=@feeamount WHERE feeplanid = @feeplanid", con);
                cmd.Parameters.AddWithValue("@classid", ddlclassname.SelectedItem.Value);
                cmd.Parameters.AddWithValue("@feename", txtfeename.Text);
                cmd.Parameters.AddWithValue("@feeamount", txtfeeamount.Text);
                cmd.Parameters.AddWithValue("@feeplanid", txtfeeplanid.Text);
                cmd.ExecuteNonQuery();
                con.Close();
                ddlclassname.SelectedIndex = 0;
                txtfeename.Text = string.Empty;
                txtfeeamount.Text = string.Empty;
                btnsubmit.Visible = true;
                btnupdate.Visible = false;
                Bindgridview();
            }
        }

        /// <summary>
        /// Returns the form to add mode and drops any row loaded by View; txtfeeplanid keeps its
        /// value but is only read by Update, which is now hidden.
        /// </summary>
        protected void btnnew_Click(object sender, EventArgs e)
        {
            lblmessage.Text = string.Empty;
            ddlclassname.SelectedIndex = 0;
            txtfeename.Text = string.Empty;
            txtfeeamount.Text = string.Empty;
            btnsubmit.Visible = true;
            btnupdate.Visible = false;
        }

        /// <summary>
        /// Rebinds the grid with the join query, narrowed to the ddlclass value when any item past
        /// the placeholder is chosen.
        /// </summary>
        protected void ddlclass_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    string selectSQL = "select tblfeeplan.feeplanid,tblfeeplan.classid,tblclass.classname,tblfeeplan.sessionid,tblfeeplan.feename,tblfeeplan.feeamount from tblclass inner join tblfeeplan on tblclass.classid=tblfeeplan.classid";
                    if (ddlclass.SelectedIndex > 0)
                    {
                        // The clause is appended to the inner join's ON condition, so only plans
                        // of that class survive the join; e.g. selecting value 3 gives "on
                        // tblclass.classid=tblfeeplan.classid AND tblclass.classid = @classid"
                        // with @classid = "3".
                        selectSQL += " AND tblclass.classid = @classid";
                        cmd.Parameters.AddWithValue("@classid", this.ddlclass.SelectedItem.Value);
                    }
                    cmd.CommandText = selectSQL;
                    cmd.Connection = con;
                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        gvfeeplan.DataSource = dt;
                        gvfeeplan.DataBind();
                    }
                }
            }
        }
    }
}
