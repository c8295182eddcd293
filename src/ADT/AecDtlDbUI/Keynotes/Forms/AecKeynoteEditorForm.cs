using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Forms
{
    public class AecKeynoteEditorForm : Form
    {
        // Both grids are unbound: under Mono, bound grids put typed rows in the wrong place.
        private readonly DataGridView groups = new DataGridView { Dock = DockStyle.Left };
        private readonly DataGridView keynotes = new DataGridView { Dock = DockStyle.Fill };
        private DataGridViewRow shownGroup;
        private string file;

        public static Form CreateForm()
        {
            return new AecKeynoteEditorForm();
        }

        private AecKeynoteEditorForm()
        {
            groups.Columns.Add("Group", "Group");
            keynotes.Columns.Add("Key", "Key");
            keynotes.Columns.Add("Note", "Note");
            groups.CurrentCellChanged += (sender, e) => ShowGroup();
            var fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("&Open...", null, (sender, e) =>
            {
                var dialog = new OpenFileDialog();
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Read(dialog.FileName);
                }
            });
            fileMenu.DropDownItems.Add("&Save", null, (sender, e) =>
            {
                var dialog = new SaveFileDialog();
                if (file != null || dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Write(file ?? dialog.FileName);
                }
            });
            MainMenuStrip = new MenuStrip();
            MainMenuStrip.Items.Add(fileMenu);
            // Docking runs from the last control to the first.
            Controls.AddRange(new Control[] { keynotes, groups, MainMenuStrip });
            Text = "Keynote Editor";
            Width = 640;
        }

        // Each group keeps its keynotes in its Tag while another is shown. The new row is no group.
        private void ShowGroup()
        {
            if (shownGroup != null)
            {
                shownGroup.Tag = keynotes.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow)
                    .Select(row => new[] { Convert.ToString(row.Cells[0].Value), Convert.ToString(row.Cells[1].Value) }).ToList();
            }
            shownGroup = groups.CurrentRow;
            keynotes.Rows.Clear();
            foreach (var keynote in shownGroup?.Tag as List<string[]> ?? new List<string[]>())
            {
                keynotes.Rows.Add(keynote);
            }
            keynotes.ReadOnly = shownGroup == null || shownGroup.IsNewRow;
        }

        // A keynote file has one line a keynote: its group, key and note, separated by tabs. A line
        // that is only a group name holds a group with no keynotes.
        internal void Read(string path)
        {
            var read = File.ReadAllLines(path).Select(line => line.Split(new[] { '\t' }, 3)).GroupBy(parts => parts[0]).Select(lines =>
            {
                var group = new DataGridViewRow { Tag = lines.Where(parts => parts.Length > 1).Select(parts => new[] { parts[1], parts.Length > 2 ? parts[2] : "" }).ToList() };
                group.CreateCells(groups, lines.Key);
                return group;
            }).ToArray();
            shownGroup = null;
            keynotes.Rows.Clear();
            groups.Rows.Clear();
            groups.Rows.AddRange(read);
            ShowGroup();
            SetFile(path);
        }

        internal void Write(string path)
        {
            keynotes.EndEdit();
            ShowGroup();
            File.WriteAllLines(path, groups.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).SelectMany(row =>
            {
                var group = Convert.ToString(row.Cells[0].Value);
                var notes = row.Tag as List<string[]> ?? new List<string[]>();
                return notes.Count == 0 ? new[] { group } : notes.Select(note => group + "\t" + string.Join("\t", note));
            }));
            SetFile(path);
        }

        // Save writes to the file that the title names.
        private void SetFile(string path)
        {
            file = path;
            Text = Path.GetFileName(path) + " - Keynote Editor";
        }
    }
}
