-- Tables read by the MI RE office reports (PostgreSQL). Dates are timestamps; column names are spelt as the BLs spell them.

CREATE TABLE "Product" (
    "ProdID" integer PRIMARY KEY,
    "ProdName" varchar(100) NOT NULL,
    "AgeBasis" varchar(1) NOT NULL DEFAULT 'L' -- L: age last birthday, N: age nearer birthday
);

CREATE TABLE "Policy" (
    "PoliKey" integer PRIMARY KEY,
    "PoliNo" varchar(20) NOT NULL,
    "HolderName" varchar(100) NOT NULL,
    "BirtDate" timestamp,
    "Application" varchar(10) NOT NULL DEFAULT 'MI',
    "InsuID" integer NOT NULL,
    "ProdID" integer NOT NULL REFERENCES "Product",
    "SaleChanGrouID" integer NOT NULL,
    "CommDate" timestamp NOT NULL,
    "Term" integer NOT NULL,
    "PremTerm" integer NOT NULL,
    "SumAssu" numeric(15,2) NOT NULL,
    "AnnuPrem" numeric(15,2) NOT NULL,
    "InstPrem" numeric(15,2) NOT NULL,
    "PaymMode" varchar(1) NOT NULL, -- Y, H, Q, M or S
    "PremEndDate" timestamp NOT NULL,
    "AmtToBePaidBefore1" timestamp NOT NULL, -- due date of the first unpaid premium
    "Status" varchar(1) NOT NULL DEFAULT 'I' -- I: in force, L: lapsed
);

CREATE TABLE "PremiumSchedule" (
    "PoliKey" integer NOT NULL REFERENCES "Policy",
    "DueDate" timestamp NOT NULL,
    "InstPrem" numeric(15,2) NOT NULL,
    PRIMARY KEY ("PoliKey", "DueDate")
);

CREATE TABLE "PremiumDeposit" (
    "DepoKey" serial PRIMARY KEY,
    "PoliKey" integer NOT NULL REFERENCES "Policy",
    "DateOfPaym" timestamp NOT NULL,
    "TranType" varchar(1) NOT NULL DEFAULT 'P', -- P: premium, T: top-up
    "Amount" numeric(15,2) NOT NULL,
    "DueTo" timestamp NOT NULL -- due date that the deposit pays
);

CREATE TABLE "CommissionRate" (
    "SaleChanGrouID" integer NOT NULL,
    "WEFDate" timestamp NOT NULL,
    "IsInsuProd" boolean NOT NULL DEFAULT false,
    "InsuID" integer,
    "ProdID" integer,
    "TermFrom" integer NOT NULL DEFAULT 0,
    "TermTo" integer NOT NULL DEFAULT 0,
    "PPTFrom" integer NOT NULL DEFAULT 0,
    "PPTTo" integer NOT NULL DEFAULT 0,
    "SumFrom" numeric(15,2) NOT NULL DEFAULT 0,
    "SumTo" numeric(15,2) NOT NULL DEFAULT 0,
    "AnnuPremFrom" numeric(15,2) NOT NULL DEFAULT 0,
    "AnnuPremTo" numeric(15,2) NOT NULL DEFAULT 0,
    "AgeFrom" integer NOT NULL DEFAULT 0,
    "AgeTo" integer NOT NULL DEFAULT 0,
    "PoliYearFrom" integer NOT NULL DEFAULT 0,
    "PoliYearTo" integer, -- NULL: no upper bound
    "PaymMode" varchar(5) NOT NULL DEFAULT 'YHQMS', -- payment modes the rule covers
    "CommRate" numeric(7,2) NOT NULL DEFAULT 0,
    "TopUpRate" numeric(7,2) NOT NULL DEFAULT 0
);

CREATE TABLE "Annuity" (
    "PoliKey" integer NOT NULL REFERENCES "Policy",
    "AnnuDate" timestamp NOT NULL,
    "AnnuAmount" numeric(15,2) NOT NULL
);
