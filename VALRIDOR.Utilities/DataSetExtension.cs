using System;
using System.Linq;
using System.Data;

namespace VALRIDOR.Utilities
{
    public static class DataSetExtension
    {
        /// <description>
        /// Evaluates the 'result' field of the 'message' table of a input DataSet from SOAPHttpService. Throws an exception if not successful.
        /// </description>
        public static DataSet EnsureSOAPServiceSuccessCode(this DataSet input)
        {
            // Assumes the first row of the 'message' table holds a boolean 'result'; a missing
            // table or an empty table throws before this check.
            if (!(Boolean)input.Tables["message"].Rows[0]["result"])
            {
                throw new Exception("Response does not indicate success: " + input.Tables["message"].Rows[0]["message"]);
            }
            return input;
        }

        /// <description>
        /// Returns the requested table from a input DataSet if it exists. If it does not it throws an exception.
        /// </description>
        public static T ReadDataTable<T>(this DataSet input, String DataTableName)
            where T : DataTable, new()
        {
            // Copies the named table's rows into a new instance of the typed table.
            T Result = new T();
            Result.Merge(input.Tables[DataTableName]);
            return Result;
        }

        /// <description>
        /// Finds the new row ID from a input DataSet from SOAPHttpService.
        /// </description>
        public static int ParseSOAPServiceNewId(this DataSet input)
        {
            // The new id is read from the second row, second column of 'message', so the response
            // needs at least two rows.
            return Int32.Parse(input.Tables["message"].Rows[1][1].ToString());
        }

    }
}
