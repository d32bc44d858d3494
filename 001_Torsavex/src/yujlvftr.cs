/*
 * Lists every drive from DriveInfo.GetDrives as one yujlvfva each and stores the whole list in the
 * report under one key. Name, type and readiness are always read, and label, format and space
 * figures only for ready drives.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class yujlvftr : yujlvftq
{
    public yujlvftr(yujlvfva report) : base(report)
    {
    }

    public override void yucethck()
    {
        DriveInfo[] drives = DriveInfo.GetDrives();
        List<yujlvfva> list = new List<yujlvfva>();
        for (int i = 0; i < drives.Length; i++)
        {
            DriveInfo driveInfo = drives[i];
            // Each drive has its own try, so one failing drive is dropped and the loop goes on;
            // because list.Add comes last, a half-filled entry is never added.
            try
            {
                yujlvfva drive = new yujlvfva();
                drive.iakkdeee(yujlvgfv.wlwbpyjg("", 0xE38F), driveInfo.Name);
                drive.iakkdeee(yujlvgfv.wlwbpyjg("", 0xE738), driveInfo.DriveType.ToString());
                drive.iakkdeee(yujlvgfv.wlwbpyjg("", 0xE67C), driveInfo.IsReady);
                // DriveInfo throws for these properties on a drive that is not ready, such as an
                // empty optical drive, so they are only read when IsReady is true.
                if (driveInfo.IsReady)
                {
                    drive.iakkdeee(yujlvgfv.wlwbpyjg("", 0xF6BD), driveInfo.VolumeLabel);
                    drive.iakkdeee(yujlvgfv.wlwbpyjg("", 0xF701), driveInfo.DriveFormat);
                    drive.iakkdeee(yujlvgfv.wlwbpyjg("", 0xEA63), driveInfo.AvailableFreeSpace);
                    drive.iakkdeee(yujlvgfv.wlwbpyjg("", 0xEE80), driveInfo.TotalFreeSpace);
                    drive.iakkdeee(yujlvgfv.wlwbpyjg("", 0xF5A8), driveInfo.TotalSize);
                }
                list.Add(drive);
            }
            catch (Exception)
            {
            }
        }
        // The list is stored even if it is empty.
        lrlebnkp.iakkdeed(yujlvgfv.wlwbpyjg("", 0xF65E), list);
    }
}
