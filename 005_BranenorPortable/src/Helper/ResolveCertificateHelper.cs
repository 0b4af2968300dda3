using MimeKit.Cryptography;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Portable.Dependencies;

namespace Branenor.Portable.Helper
{
    public class ResolveCertificateHelper
    {
        private static readonly object SynObject = new object();

        private static CustomTemporarySecureMimeContext _secureMimeContextDict;
        private static ResolveCertificateHelper _instance;
        public static ResolveCertificateHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (SynObject)
                    {
                        _instance = new ResolveCertificateHelper();
                    }
                }

                return _instance;
            }
        }

        private ResolveCertificateHelper()
        {
            _secureMimeContextDict = new CustomTemporarySecureMimeContext();
        }

        public void InitResolveCertificate(string mailAccount, List<CertificateInfo> certList)
        {
            var temporarySecureMimeContext = AddSecureMimeContextToDictionary(mailAccount);
            foreach (var item in certList)
            {
                ImportResolveCertificate(temporarySecureMimeContext, item);
            }
        }

        public bool AddResolveCertificate(string mailAccount, CertificateInfo cerInfo)
        {
            var temporarySecureMimeContext = AddSecureMimeContextToDictionary(mailAccount);
            if (!ImportResolveCertificate(temporarySecureMimeContext, cerInfo))
            {
                return false;
            }

            return true;
        }

        private CustomTemporarySecureMimeContext AddSecureMimeContextToDictionary(string mailAccount)
        {
            if (_secureMimeContextDict == null)
            {
                _secureMimeContextDict = new CustomTemporarySecureMimeContext();
            }
            CryptographyContext.Register(typeof(CustomTemporarySecureMimeContext));

            return _secureMimeContextDict;
        }

        private bool ImportResolveCertificate(CustomTemporarySecureMimeContext temporarySecureMimeContext, CertificateInfo cerInfo)
        {
            try
            {
                temporarySecureMimeContext.Import(new MemoryStream(cerInfo.PfxRaw), cerInfo.SubjectName);
            }
            catch (Exception)
            {
                return TryToImportResolveCertificate(temporarySecureMimeContext, cerInfo);
            }

            return true;
        }

        private bool TryToImportResolveCertificate(CustomTemporarySecureMimeContext temporarySecureMimeContext, CertificateInfo cerInfo)
        {
            try
            {
                var cerInfoInDb = BusinessFactory.GetInstance<CertificateBLL>().GetBySerialNum(cerInfo.CertAccount, cerInfo.SerialNumber);

                var subjectName = cerInfoInDb.SubjectName;
                cerInfoInDb.PfxRaw = CertificatePCL.GetPfxCertBytes(cerInfoInDb.CertAccount, cerInfoInDb.SerialNumber, cerInfoInDb.SubjectNumber, ref subjectName);

                temporarySecureMimeContext.Import(new MemoryStream(cerInfoInDb.PfxRaw), subjectName);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public CustomTemporarySecureMimeContext GetSecureMimeContext(string mailAccount)
        {
            if (_secureMimeContextDict == null)
            {
                return new CustomTemporarySecureMimeContext();
            }

            return _secureMimeContextDict;
        }

        public void Remove(CertificateInfo info)
        {
            try
            {
                if (!string.IsNullOrEmpty(info.SubjectName))
                {
                    _secureMimeContextDict.Remove(new MemoryStream(info.PfxRaw), info.SubjectName);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public class CustomTemporarySecureMimeContext : TemporarySecureMimeContext
    {
        private Dictionary<string, List<string>> CerSerialnumberList = new Dictionary<string, List<string>>();

        public bool IsCerExist(string mailAccount, string serialnumber)
        {
            return CerSerialnumberList.Keys.Contains(mailAccount) && CerSerialnumberList[mailAccount].Contains(serialnumber);
        }

        public void Add(string mailAccount, string serialnumber)
        {
            if (CerSerialnumberList.Keys.Contains(mailAccount))
            {
                CerSerialnumberList[mailAccount].Add(serialnumber);
            }
            else
            {
                List<string> serialNumberList = new List<string>() { serialnumber };
                CerSerialnumberList.Add(mailAccount, serialNumberList);
            }
        }

        public void RemoveByMailAccount(string mailAccount)
        {
            if (CerSerialnumberList.Keys.Contains(mailAccount))
            {
                CerSerialnumberList.Remove(mailAccount);
            }
        }

        public void RemoveByMailAccountAndSerialNumber(string mailAccount, string serialNumber)
        {
            if (IsCerExist(mailAccount, serialNumber))
            {
                CerSerialnumberList[mailAccount].Remove(serialNumber);
            }
        }

        public void ClearByMailAccount(string mailAccount)
        {
            if (CerSerialnumberList.Keys.Contains(mailAccount))
            {
                CerSerialnumberList[mailAccount].Clear();
            }
        }
    }
}
