/*
 * Represents one bingo ball as a number plus a column type. Its Name is fixed at construction, for
 * example "B 7" or "SPECIAL". The parameterless constructor makes a SPECIAL ball with value 0.
 */
using System.Security.Cryptography;
using System;
using UnityEngine;

public class BingoModel
{
    private B_ModelType m_type;

    private int m_value;

    public int Value
    {
        get
        {
            return this.m_value;
        }
    }

    public B_ModelType Type
    {
        get
        {
            return this.m_type;
        }
    }

    public string Name { get; private set; }

    public BingoModel(int p_value, B_ModelType p_type)
    {
        this.m_value = p_value;
        this.m_type = p_type;
        this.SetName();
    }

    public BingoModel()
    {
        this.m_value = 0;
        this.m_type = B_ModelType.SPECIAL;
        this.SetName();
    }
    /// <summary>
    /// This overload compares Name, Type and Value but does not override object.Equals, so default
    /// equality in collections won't use it. other must be non-null.
    /// </summary>
    public bool Equals(BingoModel other)
    {
        if (this.Name != other.Name)
        {
            return false;
        }
        if (this.Type != other.Type)
        {
            return false;
        }
        if (this.Value != other.Value)
        {
            return false;
        }
        return true;
    }
    private void SetName()
    {
        // A type matching none of the branches leaves Name null.
        if (this.m_type == B_ModelType.TYPE_B)
        {
            this.Name = "B " + this.m_value;
            return;
        }
        if (this.m_type == B_ModelType.TYPE_I)
        {
            this.Name = "I " + this.m_value;
            return;
        }
        if (this.m_type == B_ModelType.TYPE_N)
        {
            this.Name = "N " + this.m_value;
            return;
        }
        if (this.m_type == B_ModelType.TYPE_G)
        {
            this.Name = "G " + this.m_value;
            return;
        }
        if (this.m_type == B_ModelType.TYPE_O)
        {
            this.Name = "O " + this.m_value;
            return;
        }
        if (this.m_type == B_ModelType.SPECIAL)
        {
            this.Name = "SPECIAL";
        }
    }
}
