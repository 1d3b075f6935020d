/*
 * A DateTimePicker that can also be blank or hold invalid text. rawText and isBlank record which
 * of the three states applies, and the Text getter and setter map between them. updateFormat shows
 * blank or invalid input by putting only literal text in CustomFormat. Setting Value or picking
 * from the calendar always returns the control to the date state.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DrawingManagementCommon.Const;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 日付入力欄。日付は yyyy/MM/dd で表示し、Text もその形で返す。
    /// 空にできる（Text = "" で未入力、Text は ""）。日付として読めない文字列を Text に設定すると、
    /// 入力チェック（Validator.ValidateDateFormat など）で誤りにできるよう、その文字列をそのまま持つ。
    /// </summary>
    public class DmsDate : DateTimePicker
    {
        /// <summary>表示と Text の日付の書式</summary>
        public const string DATE_FORMAT = "yyyy/MM/dd";

        /// <summary>日付でない入力の文字列（日付または未入力なら null）</summary>
        private string rawText;

        /// <summary>未入力か</summary>
        private bool isBlank = true;

        public DmsDate()
        {
            // Custom format must be on for CustomFormat, which updateFormat sets, to be used.
            this.Format = DateTimePickerFormat.Custom;
            this.ShowCheckBox = false;
            this.updateFormat();
        }

        /// <summary>
        /// 入力値：日付なら yyyy/MM/dd、未入力なら ""、日付でない文字列が設定されていればその文字列
        /// </summary>
        public override string Text
        {
            get
            {
                if (this.rawText != null)
                {
                    return this.rawText;
                }
                // When blank, the picker still holds some date in Value, but Text hides it.
                return this.isBlank ? string.Empty : this.Value.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
            }
            set
            {
                DateTime date;
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.rawText = null;
                    this.isBlank = true;
                }
                else if (TryParseDate(value, out date))
                {
                    // This goes through the new Value setter, which clears the raw text and the
                    // blank state.
                    this.Value = date;
                }
                else
                {
                    this.rawText = value;
                    // Invalid text counts as blank for display, and Value keeps the date it had
                    // before.
                    this.isBlank = true;
                }
                this.updateFormat();
                // TextChanged is raised explicitly so listeners see every assignment.
                this.OnTextChanged(EventArgs.Empty);
            }
        }

        /// <summary>日付（設定すると入力ありになる）</summary>
        public new DateTime Value
        {
            get { return base.Value; }
            set
            {
                this.rawText = null;
                this.isBlank = false;
                base.Value = value;
                this.updateFormat();
            }
        }

        /// <summary>
        /// 日付として読む（yyyy/MM/dd、yyyy/M/d、yyyyMMdd、yyyy-MM-dd と、時刻付きの同じ形）
        /// </summary>
        public static bool TryParseDate(string text, out DateTime date)
        {
            // Parsing is exact and culture-invariant. "M" and "d" take one or two digits, and
            // eight digits with no separators are read as yyyyMMdd. A null text throws at Trim.
            string[] formats = { "yyyy/MM/dd", "yyyy/M/d", "yyyyMMdd", "yyyy-MM-dd", "yyyy-M-d",
                                 "yyyy/MM/dd HH:mm:ss", "yyyy/M/d H:mm:ss", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss" };
            if (DateTime.TryParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                // Any time of day is dropped, so only the date part is kept.
                date = date.Date;
                return true;
            }
            return false;
        }

        /// <summary>入力エラーの色を戻す</summary>
        public void ResetErrorColor()
        {
            // Restores both the field and the calendar month background.
            this.CalendarMonthBackground = SystemColors.Window;
            this.BackColor = SystemColors.Window;
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            // カレンダーで選ぶと日付が入る
            this.rawText = null;
            // Any change of the underlying value, including one made from code, makes the input a
            // date again.
            this.isBlank = false;
            this.updateFormat();
            base.OnValueChanged(eventargs);
        }

        /// <summary>未入力・日付でない文字列は、書式に文字だけを置いて表示する</summary>
        private void updateFormat()
        {
            if (this.rawText != null)
            {
                // Single quotes are removed and the text is wrapped in quotes, so the format shows
                // it literally: "abc" becomes "'abc'".
                this.CustomFormat = "'" + this.rawText.Replace("'", "") + "'";
            }
            else
            {
                // A single space as the format makes a blank entry show an empty field.
                this.CustomFormat = this.isBlank ? " " : DATE_FORMAT;
            }
        }
    }
}
