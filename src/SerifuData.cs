/*
 * Holds one line of text together with a position parsed case-insensitively from its name; an
 * unknown name makes Enum.Parse throw.
 */
using System;

public class SerifuData {
    
    public readonly CharacterLineBase.Position position;
    public readonly string serifu;

    public SerifuData(string position, string serifu) {
        this.position = (CharacterLineBase.Position)Enum.Parse(typeof(CharacterLineBase.Position), position, true);
        this.serifu = serifu;
    }

}
