namespace GTA.AliTranslate.SdkModel
{
    // Endpoints of the translate server that no caller in the program uses yet: their bodies are
    // posted and read as they are.
    public class CreateDocTranslateTaskRequest { }

    public class CreateDocTranslateTaskResponse : ErrorBase { }

    public class GetDocTranslateTaskRequest { }

    public class GetDocTranslateTaskResponse : ErrorBase { }

    public class GetDetectLanguageRequest { }

    public class GetDetectLanguageResponse : ErrorBase { }

    public class TranslateCertificateRequest { }

    public class TranslateCertificateResponse : ErrorBase { }

    public class TranslateECommerceRequest { }

    public class TranslateECommerceResponse : ErrorBase { }
}
