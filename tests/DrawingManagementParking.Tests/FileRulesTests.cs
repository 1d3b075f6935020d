/*
 * Drives the record file service end to end. Each test logs a user in, uploads a local temp file
 * through the DmsFile web API, then reads the per-file results back from the same request. Users
 * are switched by logging in again, which replaces the shared UserInfo instance, so a lock or
 * checkout taken under one login can be tried from another. The tests cover a byte-exact download
 * and a refused missing file, a HAITA record lock held until its form closes, and a checkout that
 * refuses other users' uploads until check-in replaces the main file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DrawingManagement.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lock;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>The record files and exclusive locks the screens rest on (J3, J5, J9-J17: upload, download, HAITA).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class FileRulesTests
    {
        /// <summary>
        /// Puts a fresh UserInfoParking in place before authenticating, so nothing from the
        /// previous login carries over; every later call in the test runs as whoever logged in
        /// last.
        /// </summary>
        private static void Login(string userId, string password)
        {
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program"), Is.True);
        }

        /// <summary>Uploads one local file to a record (DmsWebRequest.FileuploadAsync); returns the request to read the answer.</summary>
        private static DmsWebRequest Upload(DmsBaseForm form, string recordId, string localPath)
        {
            var req = new DmsWebRequest(form) { WebAPI = WebAPIDefine.DmsFile };
            req.SetParams("ProcType", "UPLOAD");
            var item = new DmsFileUploadItem
            {
                RECORD_ID = recordId,
                FILE_NAME = Path.GetFileNameWithoutExtension(localPath),
                DOC_KIND_KBN = Path.GetExtension(localPath),
                MAIN_FILE_FLG = "1",
                LocalPath = localPath,
            };
            // True only means the request went through: in the lock and checkout tests it is still
            // true while the file itself is refused, and that refusal is read from ErrorFiles.
            Assert.That(req.FileuploadAsync(new List<DmsFileUploadItem> { item }, false).Result, Is.True);
            // Returned undisposed because the server's answer (UploadedFiles, ErrorFiles) is read
            // from it afterwards; the caller disposes it.
            return req;
        }

        [Test]
        public void UploadedFile_DownloadsWithTheSameBytes_AndAMissingFileIsRefused()
        {
            Login("user1", "User1Pass01");
            string local = Path.Combine(Path.GetTempPath(), "図面A_" + Path.GetRandomFileName() + ".dwg");
            // Text followed by every byte value 0 to 255, so any re-encoding or lost byte on the
            // round trip makes the comparison below fail.
            byte[] bytes = Encoding.UTF8.GetBytes("CAD 図面データ").Concat(Enumerable.Range(0, 256).Select(i => (byte)i)).ToArray();
            File.WriteAllBytes(local, bytes);
            using (var form = new DmsBaseForm())
            using (DmsWebRequest req = Upload(form, "R-FILE-1", local))
            {
                var uploaded = req.DeserializeObject<List<DmsRecordFile>>("UploadedFiles");
                Assert.That(uploaded, Has.Count.EqualTo(1));
                Assert.That(req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles"), Is.Empty);

                // the main file of the record's latest revision (no FILE_ID), as the screens download it
                var file = new DmsRecordFile { RECORD_ID = "R-FILE-1", FILE_NAME = uploaded[0].FILE_NAME, DOC_KIND_KBN = ".dwg" };
                // Fills Hidden_FilePath and Hidden_FileName, which the download writes to and the
                // asserts read back.
                file.SetHiddenPath(false);
                Assert.That(file.DowonloadSaveTo(form, false), Is.True);
                Assert.That(File.ReadAllBytes(Path.Combine(file.Hidden_FilePath, file.Hidden_FileName)), Is.EqualTo(bytes));
                // The saved name is the uploaded name plus DOC_KIND_KBN, so it matches the local
                // file's name, random part and non-ASCII characters included.
                Assert.That(file.Hidden_FileName, Is.EqualTo(Path.GetFileName(local)));

                // A FILE_ID the record does not hold: the download returns false and leaves E0099
                // in MessageId rather than throwing.
                var missing = new DmsRecordFile { RECORD_ID = "R-FILE-1", FILE_ID = "F99999999", FILE_NAME = "x", DOC_KIND_KBN = ".dwg" };
                Assert.That(missing.DowonloadSaveTo(form, false), Is.False);
                Assert.That(missing.MessageId, Is.EqualTo("E0099"));
            }
        }

        [Test]
        public void RecordLockedByOneUser_IsRefusedToAnother_UntilTheFormCloses()
        {
            string local = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            File.WriteAllBytes(local, new byte[] { 1, 2, 3 });
            Login("user1", "User1Pass01");
            // Not in a using: this form must stay open, holding user1's lock, while admin tries
            // the same record.
            var owner = new DmsBaseForm();
            owner.HaitaLock(HAITA.TBW_RECORD, new[] { "R-LOCK-1" }, false);
            Assert.That(owner.isHaitaEditable(), Is.True);

            Login("admin", "Admin12345");
            using (var other = new DmsBaseForm())
            {
                // The same lock call by another user does not fail; it leaves the form read-only,
                // which isHaitaEditable reports.
                other.HaitaLock(HAITA.TBW_RECORD, new[] { "R-LOCK-1" }, false);
                Assert.That(other.isHaitaEditable(), Is.False);
                using (DmsWebRequest req = Upload(other, "R-LOCK-1", local))
                {
                    var errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles");
                    // The lock is also enforced by the server on upload: exactly one error, E0011.
                    Assert.That(errors.Select(e => e.MessageId), Is.EqualTo(new[] { "E0011" }));
                }
            }

            // closing the owner's form releases its lock
            Login("user1", "User1Pass01");
            // Logged back in as the owner first. Show creates the window handle, because WinForms
            // Close on a form without one only disposes it and raises no closing events.
            owner.Show();
            owner.Close();
            Login("admin", "Admin12345");
            using (var other = new DmsBaseForm())
            {
                other.HaitaLock(HAITA.TBW_RECORD, new[] { "R-LOCK-1" }, false);
                // Once the owner's form has closed, the same lock call by admin leaves the form
                // editable.
                Assert.That(other.isHaitaEditable(), Is.True);
            }
        }

        [Test]
        public void CheckedOutRecord_IsRefusedToAnother_CheckInUploadsTheEditedFileAndReleasesIt()
        {
            // ProcCheckout and ProcCheckIn are reached through the DmsCommand singleton, so the
            // parking implementation is installed first.
            DmsCommand.SetInstance(new DmsCommandParking());
            string local = Path.Combine(Path.GetTempPath(), "Zumen_" + Path.GetRandomFileName() + ".dwg");
            File.WriteAllBytes(local, new byte[] { 1, 1, 1 });
            Login("user1", "User1Pass01");
            using (var form = new DmsBaseForm())
            {
                // Only the record's first revision is needed; its answer is not read, so the
                // request is disposed at once.
                Upload(form, "R-CO-1", local).Dispose();
                Assert.That(DmsCommand.GetInstance().ProcCheckout(form, new[] { "R-CO-1" }, false), Is.True);
                var edit = new DmsRecordFile { RECORD_ID = "R-CO-1", FILE_NAME = Path.GetFileNameWithoutExtension(local), DOC_KIND_KBN = ".dwg" };
                // True selects the edit copy's location, Hidden_EditFilePath; the {2, 2} written
                // there is what check-in is expected to upload.
                edit.SetHiddenPath(true);
                File.WriteAllBytes(Path.Combine(edit.Hidden_EditFilePath, edit.Hidden_FileName), new byte[] { 2, 2 });

                Login("admin", "Admin12345");
                using (DmsWebRequest req = Upload(form, "R-CO-1", local))
                {
                    // Another user's upload to the checked-out record is refused with E0014, even
                    // through the same form.
                    Assert.That(req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles").Select(e => e.MessageId), Is.EqualTo(new[] { "E0014" }));
                }

                Login("user1", "User1Pass01");
                // Check-in runs as user1, the user who checked the record out.
                Assert.That(DmsCommand.GetInstance().ProcCheckIn(form, new[] { "R-CO-1" }, false), Is.True);
                // Only RECORD_ID is set, so the download takes the main file of the latest
                // revision, which must now hold the edited bytes.
                var main = new DmsRecordFile { RECORD_ID = "R-CO-1" };
                Assert.That(main.DowonloadSaveTo(form, false), Is.True);
                Assert.That(File.ReadAllBytes(Path.Combine(main.Hidden_FilePath, main.Hidden_FileName)), Is.EqualTo(new byte[] { 2, 2 }));

                Login("admin", "Admin12345");
                using (DmsWebRequest req = Upload(form, "R-CO-1", local))
                {
                    // After check-in the record is free again: admin's upload comes back with no
                    // errors.
                    Assert.That(req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles"), Is.Empty);
                }
            }
        }
    }
}
