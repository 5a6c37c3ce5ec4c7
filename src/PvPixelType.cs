namespace SellaVo
{
    /// <summary>
    /// Pixel types, numbered by their GenICam PFNC codes: bits 24 to 31 tell mono (0x01) from
    /// colour (0x02), bits 16 to 23 give the bits per pixel. Cast straight to the native enum.
    /// </summary>
    public enum PvPixelType
    {
        Mono8 = 0x01080001,
        Mono16 = 0x01100007,
        RGB8 = 0x02180014,
        BGR8 = 0x02180015,
        RGBa8 = 0x02200016,
        BGRa8 = 0x02200017
    }
}
