/*
 * Holds a partition name. IsPrimary decides whether this partition holds Windows by comparing the
 * name with the drive prefix of the windir environment variable.
 */
using System;
using System.Collections.Generic;

namespace dalviZaService.Core
{
    public class HardDiskPartition
    {
        /// <summary>
        /// 分区名
        /// </summary>
        private string _PartitionName;
        /// <summary>
        /// 分区的剩余空间
        /// </summary>
        private double _FreeSpace;
        /// <summary>
        /// 分区总空间
        /// </summary>
        private double _SumSpace;

        public string PartitionName
        {
            get { return _PartitionName; }
            set { _PartitionName = value; }
        }


        /// <summary>
        /// 判断是不是主分区，在 Windows 中主分区称为系统分区
        /// </summary>
        public bool IsPrimary
        {
            // With windir "C:\Windows", Remove(2) gives "C:", so only a name of exactly "C:"
            // matches. The comparison is case-sensitive, so "c:" fails, and a missing windir
            // variable throws.
            get
            {
                //接收主分区的分区号，如“C:”
                if (Environment.GetEnvironmentVariable("windir").Remove(2) == this._PartitionName)
                    return true;
                else
                    return false;
            }
        }
    }
}
