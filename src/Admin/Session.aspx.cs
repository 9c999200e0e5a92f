/*
 * Lists academic sessions from tblSession in a grid and adds new ones. On the first load it fills
 * the grid and shows the next session id, one more than the largest numeric SessionID. Adding
 * rejects a name that already exists, recomputes the id, inserts the row with the dates as typed,
 * a status from the two radio buttons and the current time, then clears the name box and rebinds
 * the grid. Other helpers build alternative ids into HiddenField1 by row count, by SQL MAX, or
 * from random characters.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;

namespace MiriTra.Admin
{
    public partial class Session : System.Web.UI.Page
    {
        int i;
        string CS = ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only on the first request; on postbacks the grid and label keep their viewstate
            // until btnAdd_Click rebinds them.
            if (!IsPostBack)
            {
                BindSessionGV();
                getautoid();
            }
        }
        protected void getautoid()
        {
            SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ToString());
            cn.Open();

            // The CAST makes MAX numeric, so "10" beats "9"; a SessionID that isn't an integer
            // makes the query fail. On an empty table MAX returns NULL, which reads as "" below.
            SqlCommand cmd = new SqlCommand("select MAX (CAST( sessionid as INT)) from tblSession", cn);
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {

                string tempno = dr[0].ToString();
                // Example: empty table gives "1"; a largest id of 7 gives "8".
                if (tempno == "")
                {
                    lblsessionid.Text = "1";
                }
                else
                {
                    lblsessionid.Text = dr[0].ToString();
                    lblsessionid.Text = (Convert.ToInt64(lblsessionid.Text) + 1).ToString();
                }
            }

            cn.Close();
        }
        private void autoincrement()
        {
            string sql;
            SqlCommand scmd;
            int id;
            SqlConnection con = new SqlConnection(CS);
            sql = "select count(*) from tblSession";
            scmd = new SqlCommand(sql, con);
            con.Open();

            // Count plus one: with 4 rows the value is the literal prefix, "00" and 5.
            id = Convert.ToInt32(scmd.ExecuteScalar()) + 1;
            HiddenField1.Value = "VALMEMEX00" + id;
            con.Close();
        }
        protected void fetchmaxId()
        {
            using (SqlConnection cn = new SqlConnection(CS))
            {
                // On an empty table MAX is NULL and NULL+1 stays NULL, so HiddenField1 gets ""; an
                // aggregate always returns one row, so the Rows check passes.
                SqlCommand cmd = new SqlCommand("Select Max(SessionID)+1 as SessionID from tblSession", cn);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    HiddenField1.Value = dt.Rows[0]["SessionID"].ToString();
                }
            }
        }

        /// <summary>
        /// Rebinds every column of every row; called on the first load and after each insert.
        /// </summary>
        private void BindSessionGV()
        {
            using (SqlConnection cn = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand("select * from tblSession", cn))
                {
                    using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                    {
                        DataTable dtbl = new DataTable();
                        adapter.Fill(dtbl);
                        GridView1.DataSource = dtbl;
                        GridView1.DataBind();
                    }
                }
            }
        }
        private Boolean checksession()
        {
            Boolean sessionrec = false;
            using (SqlConnection cn = new SqlConnection(CS))
            {
                // Exact match on the Session name; the result is true when at least one row
                // matches.
                using (SqlCommand cmd = new SqlCommand("select * from tblSession where Session=@Session", cn))
                {
                    cmd.Parameters.AddWithValue("@Session", txtsession.Text);
                    using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        adapter.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            sessionrec = true;
                        }
                        cn.Close();
                        return sessionrec;
                    }
                }
            }
        }
        /// <summary>
        /// 25 letters, used by UniqueNumber as a pick table.
        /// </summary>
        public string characters = "ABCDEFGHIJKLMNOPQSTUVWXYZ";
        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            using (SqlConnection cn = new SqlConnection(CS))
            {
                SqlCommand cmd = new SqlCommand("SELECT * FROM tblSession WHERE Session=@Session", cn);
                cmd.Parameters.AddWithValue("@Session", txtsession.Text);

                cn.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                // A session with the same name already exists, so nothing is inserted.
                if (dr.HasRows)
                {
                    lblmessage.Text = "Record already exists";
                    lblmessage.ForeColor = System.Drawing.Color.Red;
                    cn.Close();
                }
                else
                {
                    // Closing releases the open reader so the connection can run the insert; it is
                    // then reopened.
                    cn.Close();
                    cn.Open();
                    // Opens its own connection and writes the next id into lblsessionid, which the
                    // insert reads right after.
                    getautoid();
                    
                    cmd = new SqlCommand("insert into tblSession (SessionID,Session,StartDate,EndDate,Status,CreatedDate) Values(@SessionID,@Session,@StartDate,@EndDate,@Status,@CreatedDate)", cn);
                    cmd.Parameters.AddWithValue("@SessionID",lblsessionid.Text);
                    cmd.Parameters.AddWithValue("@Session",txtsession.Text);
                    // Dates go in as raw text; SQL Server converts them to the column type and
                    // rejects text it cannot parse.
                    cmd.Parameters.AddWithValue("@StartDate",txtdatefrom.Text);
                    cmd.Parameters.AddWithValue("@EndDate", txtdateto.Text);
                    // If neither radio button is checked, Status is stored as an empty string.
                    string Status = string.Empty;
                    if (RadioButton1.Checked)
                    {
                        Status = "Active";
                    }
                    else if (RadioButton2.Checked)
                    {
                        Status = "Inactive";
                    }
                    cmd.Parameters.AddWithValue("@Status", Status);
                    // Server local time, not the user's.
                    cmd.Parameters.AddWithValue("@CreatedDate", DateTime.Now);
                    cmd.ExecuteNonQuery();
                    cn.Close();
                    string msg = "Your details have been saved successfully.";
                    string script = "window.onload = function(){ alert('";
                    script += msg;
                    script += "')};";
                    ClientScript.RegisterStartupScript(this.GetType(), "SuccessMessage", script, true);
                    // Only the name box is cleared; dates and status keep their values for the
                    // next entry.
                    txtsession.Text = string.Empty;
                    BindSessionGV();
                }
            }
        }
        /// <summary>
        /// Builds the prefix plus up to four characters: positions 0 and 2 add a digit 0–3,
        /// positions 1 and 3 draw r from 0–51 and add characters[r] only when r &lt; 25. Example:
        /// draws 2, 10, 3, 40 add "2", "K", "3" and nothing, giving prefix + "2K3".
        /// </summary>
        public string UniqueNumber()
        {
            string spNum = "VALMEMEX";
            // A new Random per call is clock-seeded, so calls close together can yield the same
            // string.
            Random RG = new Random();
            for (int i = 0; i < 4; i++)
            {
                if (i % 2 == 0)
                {
                    spNum = spNum + RG.Next(4).ToString();
                }
                else
                {
                    int r = RG.Next(52);
                    if (r < characters.Length)
                    {
                        spNum = spNum + characters[r];
                    }
                }
                // Assigned on every pass, so after the loop it holds the final string.
                HiddenField1.Value = spNum;
            }
            return spNum;
        }
    }
}
