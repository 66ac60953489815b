global using TELVORIX.PaveIR.PPM.SDK.Data;
global using TELVORIX.PaveIR.PPM.SDK.Messaging;
global using DraraRen.SDK;
global using DraraRen.SDK.Common;
global using DraraRen.SDK.Formatting;
