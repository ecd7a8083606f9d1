/*
 * Holds an opening and a closing offset as integers; ToString prints both in bracketed form.
 */
using System.Xml.Serialization;

public class TimePeriod
{
    public int openOffset;
    public int closeOffset;

    public TimePeriod()
    {
    }

    public override string ToString()
    {
        return string.Format("[TimePeriod: openOffset={0}, closeOffset={1}]", openOffset, closeOffset);
    }


};
