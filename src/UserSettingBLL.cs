/*
 * Reads and saves user settings: one method returns the settings DataSet as the DAL lists it, and
 * the other writes a company name and key, updating when rows exist and adding only when none do.
 */
using MdImportDB.DAL;
using System.Data;
using Galrarix.Data;


namespace MdImportDB.BLL
{
    public class UserSettingBLL
    {

        public static DataSet GetUserSetting()
        {
            UserSettingDAL userDal = new UserSettingDAL();
            DataSet dsUsers = userDal.GetList(null);
            return dsUsers;
        }
       
        public static void Add( string strComName,string strGuId)
        {

            UserSettingDAL userDal = new UserSettingDAL();
            DataSet dsUsers = userDal.GetList(null);
            Col[] cols = new Col[]{
                new Col("COMPNAME",strComName,false)
                ,new Col("KEY",strGuId,false)
            };

            // Once any row exists, later calls go to Update, so this method adds no further rows.
            if (dsUsers != null && dsUsers.Tables[0].Rows.Count > 0)
            {
                userDal.Update(cols);
            }
            else
            {
                userDal.Add(cols);
            }

        }

    }
}
