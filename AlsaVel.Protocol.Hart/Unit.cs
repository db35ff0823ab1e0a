/*
 * Names HART engineering-unit codes in a byte enum, so any unit code 0–255 casts directly to Unit
 * and back. Codes below 170 and from 235 up each carry one meaning, though the gas and liquid flow
 * groups give some of them a second name. Codes 170–219 are reused: the same byte appears under a
 * generic UnitExpansion name and under several class-specific names, and the device variable's
 * DeviceVariableClassificationCode decides which one applies. C# allows duplicate enum values, so
 * names that share a byte compare equal and cannot both be case labels in one switch.
 */
namespace AlsaVel.Protocol.Hart {
    /// <summary>
    /// Specifies the Hart device unit using hexadecimal value.
    /// </summary>
    public enum Unit : byte {
        /// <summary>
        /// Codes start at 1, and 0 has no member, so a zero byte cast to Unit has no name and
        /// ToString returns "0".
        /// </summary>
        inch_water_68F = 0x01,
        inch_mercury_0C = 0x02,
        feet_water_68F = 0x03,
        mm_water_68F = 0x04,
        mm_mercury_0C = 0x05,
        psi = 0x06,
        bar = 0x07,
        mbar = 0x08,
        g_per_cm2 = 0x09,
        kg_per_cm2 = 0x0A,
        Pa = 0x0B,
        kPa = 0x0C,
        torr = 0x0D,
        atm = 0x0E,
        ft3_per_minute = 0x0F,
        gal_per_minute = 0x10,
        liters_per_minute = 0x11,
        imperial_gal_per_minute = 0x12,
        m3_per_hour = 0x13,
        ft_per_s = 0x14,
        m_per_s = 0x15,
        gal_per_s = 0x16,
        million_gal_per_day = 0x17,
        liters_per_second = 0x18,
        million_liters_per_day = 0x19,
        ft3_per_second = 0x1A,
        ft3_per_day = 0x1B,
        m3_per_second = 0x1C,
        m3_per_day = 0x1D,
        imperial_gallons_per_hour = 0x1E,
        imperial_gallons_per_day = 0x1F,
        Celsius = 0x20,
        Fahrenheit = 0x21,
        Rankine = 0x22,
        Kelvin = 0x23,
        mV = 0x24,
        Ohms = 0x25,
        Hz = 0x26,
        mA = 0x27,
        gal = 0x28,
        L = 0x29,
        imperial_gallons = 0x2A,
        m3 = 0x2B,
        ft = 0x2C,
        m = 0x2D,
        barrels = 0x2E,
        inch = 0x2F,
        cm = 0x30,
        mm = 0x31,
        min = 0x32,
        seconds = 0x33,
        hrs = 0x34,
        days = 0x35,
        centistrokes = 0x36,
        centipoise = 0x37,
        microsiemens = 0x38,
        Percent = 0x39,
        Volts = 0x3A,
        pH = 0x3B,
        g = 0x3C,
        kg = 0x3D,
        metric_ton = 0x3E,
        lbs = 0x3F,
        short_tons = 0x40,
        long_tons = 0x41,
        millisiemens_per_cm = 0x42,
        microsiemens_per_cm = 0x43,
        N = 0x44,
        N_m = 0x45,
        g_per_second = 0x46,
        g_per_minute = 0x47,
        g_per_hour = 0x48,
        kg_per_second = 0x49,
        kg_per_minute = 0x4A,
        kg_per_hour = 0x4B,
        kg_per_day = 0x4C,
        metric_tons_per_minute = 0x4D,
        metric_tons_per_hour = 0x4E,
        metric_tons_per_day = 0x4F,
        lbs_per_second = 0x50,
        lbs_per_minute = 0x51,
        lbs_per_hour = 0x52,
        lbs_per_day = 0x53,
        short_tons_per_minute = 0x54,
        short_tons_per_hour = 0x55,
        short_tons_per_day = 0x56,
        long_tons_per_hour = 0x57,
        long_tons_per_day = 0x58,
        deka_therm = 0x59,
        SGU = 0x5A,
        g_per_cm3 = 0x5B,
        kg_per_m3 = 0x5C,
        lbs_per_gallon = 0x5D,
        lbs_per_ft3 = 0x5E,
        g_per_mL = 0x5F,
        kg_per_L = 0x60,
        g_per_L = 0x61,
        lbs_per_in3 = 0x62,
        short_tons_per_cubic_yard = 0x63,
        deg_twaddell = 0x64,
        deg_brix = 0x65,
        deg_baume_heavy = 0x66,
        deg_baume_light = 0x67,
        deg_API = 0x68,
        percent_solids_per_weight = 0x69,
        percent_solids_per_volume = 0x6A,
        deg_balling = 0x6B,
        proof_per_volume = 0x6C,
        proof_per_mass = 0x6D,
        bushels = 0x6E,
        yards3 = 0x6F,
        ft3 = 0x70,
        in3 = 0x71,
        in_per_second = 0x72,
        in_per_minute = 0x73,
        ft_per_minute = 0x74,
        deg_per_second = 0x75,
        rev_per_second = 0x76,
        rev_per_minute = 0x77,
        m_per_hour = 0x78,
        normal_m3_per_hr = 0x79,
        normal_liter_per_hour = 0x7A,
        standard_ft3_per_minute = 0x7B,
        bbl_liquid = 0x7C,
        oz = 0x7D,
        ft_lbs_force = 0x7E,
        KW = 0x7F,
        KW_hr = 0x80,
        HP = 0x81,
        ft3_per_hr = 0x82,
        m3_per_minute = 0x83,
        /// <summary>
        /// Barrel flow uses 0x84–0x87 for per second, minute, hour and day, and the
        /// OilBarrel_LiquidFlow names below reuse exactly these four codes.
        /// </summary>
        barrerls_per_second = 0x84,
        barrerls_per_minute = 0x85,
        barrerls_per_hour = 0x86,
        barrels_per_day = 0x87,
        gallons_per_hour = 0x88,
        imperial_gallons_per_second = 0x89,
        liters_per_hour = 0x8A,
        ppm = 0x8B,
        MCalorie_per_hour = 0x8C,
        MJoule_per_hour = 0x8D,
        BTU_per_hour = 0x8E,
        deg = 0x8F,
        radian = 0x90,
        inch_water_60F = 0x91,
        micrograms_per_L = 0x92,
        micrograms_per_m3 = 0x93,
        percent_consistency = 0x94,
        volume_percent = 0x95,
        percent_steam_quality = 0x96,
        ft_in_16th = 0x97,
        ft3_per_lbs = 0x98,
        picofarads = 0x99,
        mmL_per_L = 0x9A,
        microL_per_L = 0x9B,
        dB = 0x9C,

        // Skip 0x9D - 0x9F
        percent_plato = 0xA0,
        percent_lower_explosion_level = 0xA1,
        Mcalorie = 0xA2,
        KOhms = 0xA3,
        MJoule = 0xA4,
        BTU = 0xA5,
        normal_m3 = 0xA6,
        normal_L = 0xA7,
        standard_ft3 = 0xA8,
        /// <summary>
        /// ppb at 0xA9 = 169 is the last code before the expansion range that begins at 170.
        /// </summary>
        ppb = 0xA9,

        /// <summary>
        /// Codes 220–234 have no member, because the expansion range ends at 219 (0xDB) and
        /// gal_per_day starts at 235 (0xEB).
        /// </summary>
        gal_per_day = 0xEB,
        hectoL = 0xEC,
        MPa = 0xED,
        in_water_4C = 0xEE,
        mm_water_4C = 0xEF,
        /// <summary>
        /// The ten codes 0xF0–0xF9 (240–249) are named only by their number, and this enum gives
        /// them no unit meaning.
        /// </summary>
        manufactureSpec240 = 0xF0,
        manufactureSpec241 = 0xF1,
        manufactureSpec242 = 0xF2,
        manufactureSpec243 = 0xF3,
        manufactureSpec244 = 0xF4,
        manufactureSpec245 = 0xF5,
        manufactureSpec246 = 0xF6,
        manufactureSpec247 = 0xF7,
        manufactureSpec248 = 0xF8,
        manufactureSpec249 = 0xF9,
        /// <summary>
        /// Codes 250–253 close the table, and 254 and 255 have no member.
        /// </summary>
        Not_Used = 0xFA,   // 250
        None = 0xFB,       // 251
        Unknown = 0xFC,    // 252
        Special = 0xFD,    // 253

        // Unit codes 170 – 219 are expansion codes whose meaning depends on the
        // classification of the device variable.
        UnitExpansion170 = 0xAA,      // 170
        /// <summary>
        /// The generic UnitExpansion names give each shared byte one name that does not depend on
        /// classification.
        /// </summary>
        UnitExpansion171 = 0xAB,      // 171
        UnitExpansion172 = 0xAC,      // 172
        UnitExpansion173 = 0xAD,      // 173
        UnitExpansion174 = 0xAE,      // 174
        UnitExpansion175 = 0xAF,      // 175
        UnitExpansion176 = 0xB0,      // 176
        UnitExpansion177 = 0xB1,      // 177
        UnitExpansion178 = 0xB2,      // 178
        UnitExpansion179 = 0xB3,      // 179
        UnitExpansion180 = 0xB4,      // 180
        UnitExpansion181 = 0xB5,      // 181
        UnitExpansion182 = 0xB6,      // 182
        UnitExpansion183 = 0xB7,      // 183
        UnitExpansion184 = 0xB8,      // 184
        UnitExpansion185 = 0xB9,      // 185
        UnitExpansion186 = 0xBA,      // 186
        UnitExpansion187 = 0xBB,      // 187
        UnitExpansion188 = 0xBC,      // 188
        UnitExpansion189 = 0xBD,      // 189
        UnitExpansion190 = 0xBE,      // 190
        UnitExpansion191 = 0xBF,      // 191
        UnitExpansion192 = 0xC0,      // 192
        UnitExpansion193 = 0xC1,      // 193
        UnitExpansion194 = 0xC2,      // 194
        UnitExpansion195 = 0xC3,      // 195
        UnitExpansion196 = 0xC4,      // 196
        UnitExpansion197 = 0xC5,      // 197
        UnitExpansion198 = 0xC6,      // 198
        UnitExpansion199 = 0xC7,      // 199
        UnitExpansion200 = 0xC8,      // 200
        UnitExpansion201 = 0xC9,      // 201
        UnitExpansion202 = 0xCA,      // 202
        UnitExpansion203 = 0xCB,      // 203
        UnitExpansion204 = 0xCC,      // 204
        UnitExpansion205 = 0xCD,      // 205
        UnitExpansion206 = 0xCE,      // 206
        UnitExpansion207 = 0xCF,      // 207
        UnitExpansion208 = 0xD0,      // 208
        UnitExpansion209 = 0xD1,      // 209
        UnitExpansion210 = 0xD2,      // 210
        UnitExpansion211 = 0xD3,      // 211
        UnitExpansion212 = 0xD4,      // 212
        UnitExpansion213 = 0xD5,      // 213
        UnitExpansion214 = 0xD6,      // 214
        UnitExpansion215 = 0xD7,      // 215
        UnitExpansion216 = 0xD8,      // 216
        UnitExpansion217 = 0xD9,      // 217
        UnitExpansion218 = 0xDA,      // 218
        UnitExpansion219 = 0xDB,      // 219

        // Pressure units
        /// <summary>
        /// cm_water_4C = 170 unit code
        /// </summary>
        cm_water_4C = 0xAA,
        /// <summary>
        /// Pressure expansions run 0xAA–0xB4 (170–180). A variable classified Pressure (0x41) that
        /// reports 0xAB means m_water_4C, while under Time (0x46) the same byte is microseconds and
        /// under Current (0x54) it is uA.
        /// </summary>
        m_water_4C = 0xAB,
        cm_mercury_0C = 0xAC,
        lbs_per_ft2 = 0xAD,
        hectoPascals = 0xAE,
        lbs_per_in2_absolute = 0xAF,
        kg_per_m2 = 0xB0,
        ft_water_4C = 0xB1,
        ft_water_60F = 0xB2,
        m_mercury_0C = 0xB3,
        million_lbs_in2 = 0xB4,

        // Volumetric flow units
        beer_barrels_per_second = 0xAA,
        /// <summary>
        /// Volumetric flow expansions run 0xAA–0xBE (170–190) and overlap the whole pressure group;
        /// for example, 0xAE is normal_L_per_day here but hectoPascals under Pressure.
        /// </summary>
        beer_barrels_per_minute = 0xAB,
        beer_barrels_per_hour = 0xAC,
        beer_barrels_per_day = 0xAD,
        normal_L_per_day = 0xAE,
        normal_L_per_minute = 0xAF,
        normal_L_per_second = 0xB0,
        standard_L_per_day = 0xB1,
        standard_L_per_hour = 0xB2,
        standard_L_per_minute = 0xB3,
        standard_L_per_second = 0xB4,
        normal_m3_per_day = 0xB5,
        normal_m3_per_minute = 0xB6,
        normal_m3_per_second = 0xB7,
        standard_ft3_per_day = 0xB8,
        standard_ft3_per_hour = 0xB9,
        standard_ft3_per_second = 0xBA,
        standard_m3_per_day = 0xBB,
        standard_m3_per_hour = 0xBC,
        standard_m3_per_minute = 0xBD,
        standard_m3_per_second = 0xBE,

        // Volume units
        beer_barrel = 0xAA,
        /// <summary>
        /// Volume has only three expansions, 0xAA–0xAC. A volume byte above 0xAC still casts to a
        /// name, but that name belongs to another group.
        /// </summary>
        standard_L = 0xAB,
        standard_m3 = 0xAC,

        // Length units
        micron = 0xAA,
        micro_inch = 0xAB,

        // Time units
        milliseconds = 0xAA,
        microseconds = 0xAB,
        nanoseconds = 0xAC,

        milligrams_per_L = 0xAA,

        // Viscosity units
        Pa_second = 0xAA,

        // Force units
        kiloNewton = 0xAA,

        // Power units
        MJ_per_second = 0xAA,
        /// <summary>
        /// Power (0x4f) and Resistance (0x55) each use five codes, 0xAA–0xAE, so 0xAE maps to
        /// MMBTUs_per_day in one and milliOhms in the other.
        /// </summary>
        MJ_per_day = 0xAB,
        MMBTUs_per_second = 0xAC,
        MMBTUs_per_hour = 0xAD,
        MMBTUs_per_day = 0xAE,

        // Current units
        nA = 0xAA,
        uA = 0xAB,

        // Resistance units
        Mohm = 0xAA,
        ohm_cm = 0xAB,
        Kohm_cm = 0xAC,
        Mohm_cm = 0xAD,
        milliOhms = 0xAE,

        ppth = 0xAA,

        // Acceleration units
        /// <summary>
        /// gravitational_acceleration = 170 unit code
        /// </summary>
        gravitational_acceleration = 0xAA,
        ft_sec2 = 0xAB,
        m_sec2 = 0xAC,

        // Turbidity units
        FNU = 0xAA,
        FTU = 0xAB,
        NTU = 0xAC,

        // Thermal expansion units
        /// <summary>
        /// C_thermal_expansion = 170 unit code
        /// </summary>
        C_thermal_expansion = 0xAA,
        F_thermal_expansion = 0xAB,

        // Volumetric gas flow per second
        /// <summary>
        /// Standard_ft3_GasFlow_perSecond = 186 unit code
        /// </summary>
        Standard_ft3_GasFlow_perSecond = 0xBA,
        /// <summary>
        /// These names reuse the volumetric flow group's bytes: Normal_Liter 0xB0 equals
        /// normal_L_per_second and Standard_m3 0xBE equals standard_m3_per_second. They are second
        /// names for codes read under classification 0x63.
        /// </summary>
        Normal_Liter_GasFlow_perSecond = 0xB0,
        Standard_Liter_GasFlow_perSecond = 0xB4,
        Normal_m3_GasFlow_perSecond = 0xB7,
        Standard_m3_GasFlow_perSecond = 0xBE,

        // Volumetric gas flow per minute
        /// <summary>
        /// Standard_ft3_GasFlow_perMinute = 123 unit code
        /// </summary>
        Standard_ft3_GasFlow_perMinute = 0x7B,
        /// <summary>
        /// Per-minute gas flow mixes ranges: standard cubic feet keeps base code 0x7B (123), while
        /// the other four use expansion codes 0xAF, 0xB3, 0xB6 and 0xBD.
        /// </summary>
        Normal_Liter_GasFlow_perMinute = 0xAF,
        Standard_Liter_GasFlow_perMinute = 0xB3,
        Normal_m3_GasFlow_perMinute = 0xB6,
        Standard_m3_GasFlow_perMinute = 0xBD,

        // Volumetric gas flow per hour
        /// <summary>
        /// Standard_ft3_GasFlow_perHour = 185 unit code
        /// </summary>
        Standard_ft3_GasFlow_perHour = 0xB9,
        /// <summary>
        /// Two hourly names point into the base range, 0x7A equal to normal_liter_per_hour and 0x79
        /// equal to normal_m3_per_hr, so their meaning does not depend on classification.
        /// </summary>
        Normal_Liter_GasFlow_perHour = 0x7A,
        Standard_Liter_GasFlow_perHour = 0xB2,
        Normal_m3_GasFlow_perHour = 0x79,
        Standard_m3_GasFlow_perHour = 0xBC,

        // Volumetric gas flow per day
        /// <summary>
        /// Standard_ft3_GasFlow_perDay = 184 unit code
        /// </summary>
        Standard_ft3_GasFlow_perDay = 0xB8,
        /// <summary>
        /// The per-day gas codes 0xB8, 0xAE, 0xB1, 0xB5 and 0xBB are the same bytes as
        /// standard_ft3_per_day, normal_L_per_day, standard_L_per_day, normal_m3_per_day and
        /// standard_m3_per_day.
        /// </summary>
        Normal_Liter_GasFlow_perDay = 0xAE,
        Standard_Liter_GasFlow_perDay = 0xB1,
        Normal_m3_GasFlow_perDay = 0xB5,
        Standard_m3_GasFlow_perDay = 0xBB,

        // Volumetric liquid flow units
        /// <summary>
        /// ImperialFluidOz_LiquidFlowperSecond = 174 unit code
        /// </summary>
        ImperialFluidOz_LiquidFlowperSecond = 0xAE,
        USFluidOz_LiquidFlowperSecond = 0xAF,
        mL_LiquidFlowperSecond = 0xB0,
        /// <summary>
        /// Per-second liquid flow mixes base and expansion codes. Liters 0x18, m3 0x1C, US gallons
        /// 0x16, imperial gallons 0x89, ft3 0x1A and oil barrels 0x84 are fixed base codes, and the
        /// rest are expansions.
        /// </summary>
        L_LiquidFlowperSecond = 0x18,
        HectoLiter_LiquidFlowperSecond = 0xB2,
        m3_LiquidFlowperSecond = 0x1C,
        millionL_LiquidFlowperSecond = 0xB4,
        USGallons_LiquidFlowperSecond = 0x16,
        USKiloGallons_LiquidFlowperSecond = 0xB6,
        USMillionGallons_LiquidFlowperSecond = 0xB7,
        ImperialGallons_LiquidFlowperSecond = 0x89,
        ImperialMillionGallions_LiquidFlowperSecond = 0xB9,
        ft3_LiquidFlowperSecond = 0x1A,
        AcreFt_LiquidFlowperSecond = 0xBB,
        USDrum_LiquidFlowperSecond = 0xBC,
        USLiquidBarrel_LiquidFlowperSecond = 0xBD,
        USBeerBarrel_LiquidFlowperSecond = 0xAA,
        OilBarrel_LiquidFlowperSecond = 0x84,
        /// <summary>
        /// UKBeerBarrel is 0xC0 (192) in all four time groups, as ImperialFluidOz is 0xAE and
        /// AcreFt is 0xBB. For these units the byte does not hold the time base; the classification
        /// does, from 0x67 for per second to 0x6a for per day.
        /// </summary>
        UKBeerBarrel_LiquidFlowperSecond = 0xC0,

        /// <summary>
        /// ImperialFluidOz_LiquidFlowperMinute = 174 unit code
        /// </summary>
        ImperialFluidOz_LiquidFlowperMinute =0xAE,
        USFluidOz_LiquidFlowperMinute =0xAF,
        mL_LiquidFlowperMinute =0xB0,
        /// <summary>
        /// Per minute, the base-code units move to their per-minute codes (liters 0x11, m3 0x83, US
        /// gallons 0x10, imperial 0x12, ft3 0x0F, oil barrel 0x85), and USBeerBarrel steps from
        /// 0xAA to 0xAB.
        /// </summary>
        L_LiquidFlowperMinute =0x11,
        HectoLiter_LiquidFlowperMinute =0xB2,
        m3_LiquidFlowperMinute =0x83,
        millionL_LiquidFlowperMinute =0xB4,
        USGallons_LiquidFlowperMinute =0x10,
        USKiloGallons_LiquidFlowperMinute =0xB6,
        USMillionGallons_LiquidFlowperMinute =0xB7,
        ImperialGallons_LiquidFlowperMinute =0x12,
        ImperialMillionGallions_LiquidFlowperMinute =0xB9,
        ft3_LiquidFlowperMinute =0x0F,
        AcreFt_LiquidFlowperMinute =0xBB,
        USDrum_LiquidFlowperMinute =0xBC,
        USLiquidBarrel_LiquidFlowperMinute =0xBD,
        USBeerBarrel_LiquidFlowperMinute =0xAB,
        OilBarrel_LiquidFlowperMinute =0x85,
        UKBeerBarrel_LiquidFlowperMinute =0xC0,

        /// <summary>
        /// ImperialFluidOz_LiquidFlowperHour = 174 unit code
        /// </summary>
        ImperialFluidOz_LiquidFlowperHour =0xAE,
        USFluidOz_LiquidFlowperHour =0xAF,
        mL_LiquidFlowperHour =0xB0,
        /// <summary>
        /// Per hour, the base codes are liters 0x8A, m3 0x13, US gallons 0x88, imperial 0x1E, ft3
        /// 0x82 and oil barrel 0x86, with USBeerBarrel at 0xAC.
        /// </summary>
        L_LiquidFlowperHour =0x8A,
        HectoLiter_LiquidFlowperHour =0xB2,
        m3_LiquidFlowperHour =0x13,
        millionL_LiquidFlowperHour =0xB4,
        USGallons_LiquidFlowperHour =0x88,
        USKiloGallons_LiquidFlowperHour =0xB6,
        USMillionGallons_LiquidFlowperHour =0xB7,
        ImperialGallons_LiquidFlowperHour =0x1E,
        ImperialMillionGallions_LiquidFlowperHour =0xB9,
        ft3_LiquidFlowperHour =0x82,
        AcreFt_LiquidFlowperHour =0xBB,
        USDrum_LiquidFlowperHour =0xBC,
        USLiquidBarrel_LiquidFlowperHour =0xBD,
        USBeerBarrel_LiquidFlowperHour =0xAC,
        OilBarrel_LiquidFlowperHour =0x86,
        UKBeerBarrel_LiquidFlowperHour =0xC0,

        /// <summary>
        /// ImperialFluidOz_LiquidFlowperDay = 174 unit code
        /// </summary>
        ImperialFluidOz_LiquidFlowperDay =0xAE,
        USFluidOz_LiquidFlowperDay =0xAF,
        mL_LiquidFlowperDay =0xB0,
        /// <summary>
        /// Per day, seven units use base codes where the other groups have six: m3 0x1D, million
        /// liters 0x19, US gallons 0xEB, US million gallons 0x17, imperial 0x1F, ft3 0x1B and oil
        /// barrel 0x87. Liters use 0xB1, and USBeerBarrel reaches 0xAD.
        /// </summary>
        L_LiquidFlowperDay =0xB1,
        HectoLiter_LiquidFlowperDay =0xB2,
        m3_LiquidFlowperDay =0x1D,
        millionL_LiquidFlowperDay =0x19,
        USGallons_LiquidFlowperDay =0xEB,
        USKiloGallons_LiquidFlowperDay =0xB6,
        USMillionGallons_LiquidFlowperDay =0x17,
        ImperialGallons_LiquidFlowperDay =0x1F,
        ImperialMillionGallions_LiquidFlowperDay =0xB9,
        ft3_LiquidFlowperDay =0x1B,
        AcreFt_LiquidFlowperDay =0xBB,
        USDrum_LiquidFlowperDay =0xBC,
        USLiquidBarrel_LiquidFlowperDay =0xBD,
        USBeerBarrel_LiquidFlowperDay =0xAD,
        OilBarrel_LiquidFlowperDay =0x87,
        /// <summary>
        /// A byte of 0xC0 cast to Unit and printed may show any name that shares 192, including
        /// UnitExpansion192, so choose the name by classification rather than relying on ToString.
        /// </summary>
        UKBeerBarrel_LiquidFlowperDay =0xC0
    };
}
