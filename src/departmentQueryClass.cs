/*
 * Builds an extra SQL condition that limits queries to the departments of the logged-in user.
 * Admin and superadmin rights get an empty string, so nothing is filtered. Everyone else gets
 * OR-joined equality tests; for departments X and Y this is " and( department='X' or
 * department='Y')". The fee variant prefixes the column with dcstudents for joined queries. A
 * department count of zero yields " and()".
 */
namespace smartSMS
{
    class departmentQueryClass
    {
        public static  string SetPostDepartmentQuery()
        {
           
                if (MainWindow.userRights == "admin" || MainWindow.userRights == "superadmin")
                    return "";
                else
                {
                    string tempQuery = " and(";
                    for (int s = 0; s < MainWindow.userDepartHowMany; s++)
                    {
                        tempQuery = tempQuery + " department=" + SqlLiteral(MainWindow.userDepartArray[s]);
                        if(s<MainWindow.userDepartHowMany-1)
                         tempQuery+= " or";
                    }
                    tempQuery += ")";
                    return tempQuery;
                }

        }
        public static string SetPostDepartmentQueryForFee()
        {

            if (MainWindow.userRights == "admin" || MainWindow.userRights == "superadmin")
                return "";
            else
            {
                string tempQuery = " and(";
                for (int s = 0; s < MainWindow.userDepartHowMany; s++)
                {
                    tempQuery = tempQuery + " dcstudents.department=" + SqlLiteral(MainWindow.userDepartArray[s]);
                    if (s < MainWindow.userDepartHowMany - 1)
                        tempQuery += " or";
                }
                tempQuery += ")";
                return tempQuery;
            }

        }

        /// <summary>
        /// Quotes a value as an SQL string literal, doubling embedded quotes: a'b becomes 'a''b'. A
        /// null value becomes '' through the concatenation with "".
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return "'" + ("" + value).Replace("'", "''") + "'";
        }
    }
}
