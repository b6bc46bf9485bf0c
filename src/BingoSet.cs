/*
 * Holds the pool of undrawn bingo balls numbered 1 to 75. Reset refills the pool, assigning each
 * ball a column by its range of 15. Draw removes and returns a random ball, using cryptographic
 * random bytes, and DrawByType does the same within one column. Both return null when nothing is
 * left to draw.
 */
using System.Security.Cryptography;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BingoSet
{
    private int min = 1;

    private int max = 75;
    
    private List<BingoModel> m_model = new List<BingoModel>();

    public int Count
    {
        get
        {
            return this.m_model.Count;
        }
    }

    public BingoSet()
    {
        this.Reset();
    }
	
    public void Reset()
    {
        this.m_model = new List<BingoModel>();
        for (int i = this.min; i <= this.max; i++)
        {
            // (i - 1) / 15 maps 1–15 to B, 16–30 to I, 31–45 to N, 46–60 to G and 61–75 to O. For
            // example, 31 gives 30 / 15 = 2, which is N.
            if ((i-1) / 15 == 0){
                this.m_model.Add(new BingoModel(i,B_ModelType.TYPE_B));
            }else if ((i-1) / 15 == 1){
                this.m_model.Add(new BingoModel(i,B_ModelType.TYPE_I));
            }else if ((i-1) / 15 == 2){
                this.m_model.Add(new BingoModel(i,B_ModelType.TYPE_N));
            }else if ((i-1) / 15 == 3){
                this.m_model.Add(new BingoModel(i,B_ModelType.TYPE_G));
            }else if ((i-1) / 15 == 4){
                this.m_model.Add(new BingoModel(i,B_ModelType.TYPE_O));
            }else{
                return;
            }
        }
    }
    public BingoModel Draw()
    {
        int index = 0;
        var bModel = new BingoModel();
        if (this.m_model.Count == 0)
        {
            Debug.LogError("Set is empty. Need to reset");
            return null;
        }
        var rngCsp = new RNGCryptoServiceProvider();
        var randomNumber = new byte[5];
        rngCsp.GetBytes(randomNumber);
        // Only the first 4 of the 5 random bytes form the int. Taking the absolute value modulo
        // the remaining count gives a valid index; with 40 balls left, 123 gives index 3.
        index = BitConverter.ToInt32(randomNumber, 0);
        index = Mathf.Abs(index) % this.m_model.Count;
        
        if (this.m_model.Count != 0 && this.m_model != null)
        {
            bModel = this.m_model[index];
        }
        else
        {
            Debug.LogError("Bingo List is null");
            return null;
        }
        this.m_model.RemoveAt(index);
        return bModel;
    }
    public BingoModel DrawByType(B_ModelType p_type)
    {
        int index = 0;
        var bModel = new BingoModel();
        var rand = new List<int>();
        // rand collects the list positions of the remaining balls of the requested type.
        for (int i = 0; i < this.m_model.Count; i++){
            if (this.m_model[i].Type == p_type){
                rand.Add(i);
            }
        }
        if (this.m_model.Count == 0)
        {
            Debug.LogError("Set is empty. Need to reset.");
            return null;
        }
        var rngCsp = new RNGCryptoServiceProvider();
        var randomNumber = new byte[5];
        rngCsp.GetBytes(randomNumber);
        index = BitConverter.ToInt32(randomNumber, 0);
        
        // When no balls of that type remain, the method logs and returns null without removing
        // anything.
        if (rand.Count != 0 && rand != null)
        {
            index = Mathf.Abs(index) % rand.Count;
            bModel = this.m_model[rand[index]];
        }
        else
        {
            Debug.LogError("Bingo List is null");
            return null;
        }
        // The chosen ball is removed by its position in the full list, not by its position in
        // rand.
        this.m_model.RemoveAt(rand[index]);
        return bModel;
    }
}
