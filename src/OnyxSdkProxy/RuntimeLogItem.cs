/*
 * Holds one log entry and converts it to and from a single fixed-width text line, so a line
 * written by Export can be read back by Import. The line is a 23-character timestamp, a space, the
 * status name padded to 10 characters, a space, and then the message. That layout puts the message
 * at character 35.
 */
using System;
using System.Globalization;

using System.ServiceModel;

namespace OnyxSdkProxy
{
    public class RuntimeLogItem
    {
        public LogStatus Status
        {
            get;set;
        }

        public DateTime Time
        {
            get;set;
        }
        public string Message
        {
            get;set;
        }

        public RuntimeLogItem()
        {
            // New items are stamped with local time and an empty message, so Export never prints a
            // null message.
            Time = DateTime.Now;
            Message = string.Empty;
        }


        public string Export()
        {
            string temp = string.Empty;

            temp = string.Format("{0:yyyy-MM-dd HH:mm:ss,fff} {1,-10} {2}", this.Time, this.Status.ToString(), this.Message);

            return temp;
        }

        public bool Import(string csImport)
        {
            bool result = false;

            // 35 is the length of an exported line with an empty message, so shorter text cannot
            // hold both the time and the status fields.
            if (csImport.Length < 35)
            {
                return result;
            }

            try
            {
                string csTime = csImport.Substring(0, 23);
                this.Time = DateTime.ParseExact(
                    csTime,
                    "yyyy-MM-dd HH:mm:ss,fff",
                    CultureInfo.InvariantCulture);

                // Takes the separator space plus nine status characters, then trims; "Exception"
                // fits exactly. An unknown name leaves Status as it was, and Import still returns
                // true.
                string csStatus = csImport.Substring(23, 10).Trim();
                if (csStatus == "Success")
                {
                    this.Status = LogStatus.Success;
                }
                else if (csStatus == "Warning")
                {
                    this.Status = LogStatus.Warning;
                }
                else if (csStatus == "Exception")
                {
                    this.Status = LogStatus.Exception;
                }
                else if (csStatus == "Critical")
                {
                    this.Status = LogStatus.Critical;
                }

                // A line of exactly 35 characters keeps the previous Message, which is empty for a
                // new item.
                if (csImport.Length > 35)
                {
                    this.Message = csImport.Substring(35);
                }

                result = true;
            }
            catch (Exception)
            {
                ;
            }

            
            return result;
        }

        public string DisplayTime
        {
            get { return Time.ToString(); }
        }

        public string DisplayStatus
        {
            get { return Status.ToString(); }
        }
    }
}
